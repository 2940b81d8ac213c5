using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerInputDefinition))]
[RequireComponent(typeof(PlayerMovementController))]
[RequireComponent(typeof(PlayerCollectiblesInteractions))]
[RequireComponent(typeof(PlayerCrossbowInteractions))]
[RequireComponent(typeof(PlayerLanternInteractions))]
[RequireComponent(typeof(PlayerHealth))]
[RequireComponent(typeof(Score))]
public class Player : MonoBehaviour
{
    /// <summary>
    /// Shared by all scenes. A player is added when it wakes and removed when it is destroyed.
    /// </summary>
    private static List<Player> ms_instances = new List<Player>();
    public static List<Player> Instances
    {
        get
        {
            return ms_instances;
        }
    }
    private void Awake()
    {
        ms_instances.Add(this);
    }

    private void OnDestroy()
    {
        ms_instances.Remove(this);
    }
}
