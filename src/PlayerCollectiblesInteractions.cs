/*
 * When the player's trigger touches a Collectible, this player collects it and its object is
 * destroyed.
 */
using UnityEngine;

public class PlayerCollectiblesInteractions : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Collectible collectible = other.gameObject.GetComponent<Collectible>();
        if(collectible != null)
        {
            collectible.Collect(gameObject);
            Destroy(other.gameObject);
        } 
    }
}
