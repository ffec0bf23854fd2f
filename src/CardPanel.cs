/*
 * One card in the deck. `DrawCard` shows the name and sprite of a Feat, Spell or Item and keeps
 * the card. `ShowCard` hands the kept card to the nearest parent `CardMenu` to select.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPanel : MonoBehaviour
{
    public Text cardNameText;
    public Image cardImage;

    public object currentCard; //can be Feat/Spell/Item
    private GameControl gc;


    void Start()
    {
        

    }

    
    void Update()
    {
        
    }


    public void DrawCard(object cardToShow)
    {
        if (cardToShow is Feat)
        {
            Feat feat = (Feat)cardToShow;

            cardNameText.text = feat.featName;
            cardImage.sprite = feat.sprite;
        }
        else if (cardToShow is Spell)
        {
            Spell spell = (Spell)cardToShow;

            cardNameText.text = spell.spellName;
            cardImage.sprite = spell.sprite;
        }
        else if (cardToShow is Item)
        {
            Item item = (Item)cardToShow;

            cardNameText.text = item.itemName;
            cardImage.sprite = item.sprite;
        }


        // The card is stored even when it matches none of the three types; in that case the text
        // and image keep their previous values.
        currentCard = cardToShow;

    }
    
    public void ShowCard()
    {
        GetComponentInParent<CardMenu>().SelectCard(currentCard);
    }

    
}
