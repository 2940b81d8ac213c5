/*
 * Resolves each named layer to its index once, when the static fields are first initialized, so
 * other code can compare a GameObject's layer against an int without repeating name lookups. The
 * class holds no instance state, so only the static fields are used.
 */
using UnityEngine;


public class Layers : MonoBehaviour
{
    #region Public static variables

    /// <summary>
    /// LayerMask.NameToLayer returns -1 for a name not defined in the project's layer settings, so
    /// a misspelled or removed layer silently becomes -1 here instead of failing.
    /// </summary>
    public static readonly int Default = LayerMask.NameToLayer("Default");
    public static readonly int TransparentFX = LayerMask.NameToLayer("TransparentFX");
    public static readonly int IgnoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
    public static readonly int UI = LayerMask.NameToLayer("UI");
    public static readonly int Indoor = LayerMask.NameToLayer("Indoor");
    public static readonly int Outdoor = LayerMask.NameToLayer("Outdoor");
    public static readonly int Floor = LayerMask.NameToLayer("Floor");
    public static readonly int Background = LayerMask.NameToLayer("Background");
	public static readonly int Projectile = LayerMask.NameToLayer("Projectile");
    public static readonly int Player = LayerMask.NameToLayer("Player");
    public static readonly int Enemy = LayerMask.NameToLayer("Enemy");
    public static readonly int LanternBody = LayerMask.NameToLayer("LanternBody");
    public static readonly int Wall = LayerMask.NameToLayer("Wall");
    public static readonly int Weapon = LayerMask.NameToLayer("Weapon");
    public static readonly int Collectible = LayerMask.NameToLayer("Collectible");
    public static readonly int FieldOfView = LayerMask.NameToLayer("FieldOfView");
    public static readonly int SpawnArea = LayerMask.NameToLayer("SpawnArea");
    public static readonly int LanternSpotLightsCollider = LayerMask.NameToLayer("LanternSpotLightsCollider");
    /// <summary>
    /// PlayableArea compares an exiting collider's layer with this value to detect a player leaving
    /// the playable area.
    /// </summary>
    public static readonly int PlayerInteractionArea = LayerMask.NameToLayer("PlayerInteractionArea");
    public static readonly int LanternInteractionArea = LayerMask.NameToLayer("LanternInteractionArea");
    public static readonly int RigidbodySimulator = LayerMask.NameToLayer("RigidbodySimulator");

    #endregion
}
