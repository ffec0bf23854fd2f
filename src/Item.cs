using UnityEngine;

public class Item : MonoBehaviour
{
    public string itemName;
    public string description;
    public Sprite sprite;
    public ItemType itemType;

    /// <summary>
    /// The owner, the piece above the item, moves it from its items into its effects.
    /// </summary>
    public void UseItem()
    {
        ModelPiece owner = GetComponentInParent<ModelPiece>();
        owner.currentItems.Remove(this);
        owner.itemsInEffect.Add(this);
        FindObjectOfType<GameControl>().overlayMenu.AddGameLogText(owner.modelName + " uses " + itemName + ".");
    }
}
