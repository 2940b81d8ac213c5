/*
 * Tag names kept as constants so comparisons share one spelling. Each value must equal a tag
 * defined in the project's tag settings.
 */
using UnityEngine;


public class Tags : MonoBehaviour
{
    #region Public static variables

    public static readonly string Player = "Player";
    public static readonly string GameManager = "GameManager";
    public static readonly string Lantern = "Lantern";
    public static readonly string OutsideSnow = "OutsideSnow";
    public static readonly string Inside = "Inside";

    #endregion
}
