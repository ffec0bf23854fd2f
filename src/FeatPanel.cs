/*
 * Fills one feat card with the feat's name, picture and description. It shows the use button only
 * when the feat can be used now, and passes the press to GameControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatPanel : MonoBehaviour
{
    public Text itemNameText;
    public Image itemImage;
    public Text itemDescriptionText;
    public GameObject useItemButton;
    public Feat currentFeat;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DrawFeat(Feat feat)
    {
        itemNameText.text = feat.featName;

        itemImage.sprite = feat.sprite;
        // Descriptions may hold a literal backslash-n sequence, which is turned into a real line
        // break here.
        itemDescriptionText.text = (feat.featDescription).Replace("\\n", "\n");
        currentFeat = feat;

        // The button needs both conditions: the owning model is waiting for an order, and the
        // feat's own CanUseFeatNow check passes.
        useItemButton.SetActive(feat.GetModel().IsWaitingOrder() && feat.CanUseFeatNow());
    }

    public void PerformFeat()
    {
        // The feat is activated through GameControl rather than by calling the feat directly.
        FindObjectOfType<GameControl>().ActivateFeat(currentFeat);
    }
}
