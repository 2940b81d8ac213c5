/*
 * Spawns loot prefabs at this object's position, rolling each configured item on its own, so one
 * call may spawn several items or none.
 */
using System;
using UnityEngine;

public class Loot : MonoBehaviour
{
    [SerializeField, Tooltip("Items that will loot on death with their respective probabilities.")]
    private LootItem[] m_lootItems;

    [Serializable]
    public struct LootItem
    {
        public GameObject m_collectible;
        public int m_probability;
    }

    public void GenerateRandomCollectible()
    {
        foreach (LootItem lootItem in m_lootItems)
        {
            // The integer roll covers 0 to 100 inclusive; with a probability of 20, rolls of 80
            // through 100 pass, 21 of 101 outcomes.
            int randomNumber = UnityEngine.Random.Range(0, 100 + 1);
            if (randomNumber >= 100 - lootItem.m_probability)
            {
                GameObject collectible = lootItem.m_collectible;
                Instantiate(collectible, gameObject.transform.position, collectible.transform.rotation);
            }
        }
        
    }
}
