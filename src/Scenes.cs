/*
 * Scene build indices for SceneManager.LoadScene. They must follow the build-settings order, so
 * reordering the scenes there breaks these values.
 */
using UnityEngine;


public class Scenes : MonoBehaviour
{
    #region Public static variables

    public static readonly int MainMenu = 0;
    public static readonly int MainScene = 1;
    public static readonly int LoseMenu = 2;
    public static readonly int WinMenu = 3;
    public static readonly int ControlsMenu = 4;
    #endregion
}
