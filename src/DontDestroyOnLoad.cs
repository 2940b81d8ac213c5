/*
 * Keeps this game object alive across scene loads, starting from Start.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
