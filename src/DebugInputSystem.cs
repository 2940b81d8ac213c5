/*
 * Each call to DebugControllerConnected counts the joystick names that are not empty. When the
 * count differs from the one stored in a static field, it logs every slot as connected or
 * disconnected. The stored count starts at zero, so nothing is logged until at least one
 * controller is present.
 */
using UnityEngine;

public class DebugInputSystem
{
    private static int oldJoystickCount;

    public static void DebugControllerConnected()
    {
        int newJoystickCount = GetCount();
        if (oldJoystickCount != newJoystickCount) {
            oldJoystickCount = newJoystickCount;
            ShowStatus();
        }
    }

    static int GetCount()
    {
        string[] names = Input.GetJoystickNames();
        int n = 0;
        foreach (string name in names)
        {
            // A slot with an empty name is not counted as connected.
            if (!string.IsNullOrEmpty(name))
                n++;
        }
        return n;
    }

    static void ShowStatus()
    {
        Debug.Log("[Input] Current controller input status is : ");
        string[] names = Input.GetJoystickNames();
        for (int i = 0; i < names.Length; i++)
        {
            if (!string.IsNullOrEmpty(names[i]))
            {
                Debug.Log("[Input] Controller " + i + " is connected using: " + names[i]);
            }
            else
            {
                Debug.Log("[Input] Controller: " + i + " is disconnected.");
            }
        }
    }
}
