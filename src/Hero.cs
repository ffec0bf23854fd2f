/*
 * A board piece that also keeps a gold count and can copy its starting item and spell prefabs as
 * children of itself, adding each copy's Item or Spell component to the inherited lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hero : ModelPiece
{
    public List<Treasure> treasureFound = new List<Treasure>();
    public int gold;
    public GameObject[] startingItems; // prefabs
    public GameObject[] startingSpells; // prefabs

    public int GetGoldCount()
    {
        return gold;
    }

    public void ChangeGoldCount(int amount)
    {
        gold += amount;
    }

    public void AddItemToInventory(GameObject itemPrefab)
    {
        // Parenting the copy here lets Item.UseItem find this hero as owner through
        // GetComponentInParent.
        currentItems.Add(Instantiate(itemPrefab, transform).GetComponent<Item>());
    }

    public void LoadStartingItems()
    {
        foreach (GameObject itemPrefab in startingItems)
        {
            AddItemToInventory(itemPrefab);
        }
    }

    public void LoadStartingSpells()
    {
        foreach (GameObject spellPrefab in startingSpells)
        {
            spellList.Add(Instantiate(spellPrefab, transform).GetComponent<Spell>());
        }
    }
}
