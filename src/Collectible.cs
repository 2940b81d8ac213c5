/*
 * Base type for pickups: Collect receives the collecting actor and does nothing unless a subclass
 * overrides it.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public virtual void Collect(GameObject actor) { }
}
