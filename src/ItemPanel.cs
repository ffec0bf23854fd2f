using UnityEngine;
using UnityEngine.UI;

public class ItemPanel : MonoBehaviour
{
    public Text itemNameText;
    public Image itemImage;
    public Text itemDescriptionText;

    public void DrawItem(Item item)
    {
        itemNameText.text = item.itemName;
        itemImage.sprite = item.sprite;
        // Line breaks are stored as a literal backslash-n, as in feat descriptions.
        itemDescriptionText.text = (item.description).Replace("\\n", "\n");
    }
}
