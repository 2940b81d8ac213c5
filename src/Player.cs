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
    /// Shared by all scenes. Entries are only ever added here, so the list keeps every player
    /// created since it was first used.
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
}
