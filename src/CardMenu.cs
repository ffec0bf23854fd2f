/*
 * Shows the cards of a ModelPiece. `ShowMenu` picks the model, which defaults to
 * `gc.selectedModelPiece`, fades the panel in and rebuilds the deck with `DrawCards`, then either
 * selects a given card or clears the top panel. Deck cards are `CardPanel` objects whose
 * `ShowCard` calls back into `SelectCard`. `SelectCard` puts a detailed panel of the matching type
 * on top and moves the highlight over the deck card. Each open logs an event to Unity Analytics
 * and Firebase Analytics. `HideMenu` fades the panel out and deactivates it when the fade ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class CardMenu : MonoBehaviour
{
    public Transform selectedCardHolder; //top panel, shows the selected card

    public Transform cardDeck; //panel with content: child objects of pre-fab Card are added on opening the menu

    public GameControl gc;

    /// <summary>
    /// Holds a Feat, Spell or Item; code tells them apart with `is` checks.
    /// </summary>
    public object currentCard; //can be Feat/Spell/Item
    public ModelPiece model;

    public GameObject itemPanelPrefab;
    public GameObject featPanelPrefab;
    public GameObject spellPanelPrefab;

    public GameObject cardPrefab;

    public List<GameObject> cardPanelsInDeck = new List<GameObject>();

    public Transform highlightCardEffect;


    void Start()
    {
        
    }

    
    void Update()
    {
        
    }


    /// <summary>
    /// Runs on every open, so the old card objects are destroyed first to avoid stacking
    /// duplicates.
    /// </summary>
    void DrawCards()
    {
        foreach (var cardObj in cardPanelsInDeck)
        {
            Destroy(cardObj);
        }
        cardPanelsInDeck.Clear();

        // Card order is all feats, then spells, then items.
        foreach (var feat in model.feats)
        {
            GameObject cardObj = Instantiate(cardPrefab, cardDeck);
            CardPanel panel = cardObj.GetComponent<CardPanel>();
            panel.DrawCard(feat);
            cardPanelsInDeck.Add(cardObj);
        }

        foreach (var spell in model.spellList)
        {
            GameObject cardObj = Instantiate(cardPrefab, cardDeck);
            CardPanel panel = cardObj.GetComponent<CardPanel>();
            panel.DrawCard(spell);
            cardPanelsInDeck.Add(cardObj);
        }

        foreach (var item in model.currentItems)
        {
            GameObject cardObj = Instantiate(cardPrefab, cardDeck);
            CardPanel panel = cardObj.GetComponent<CardPanel>();
            panel.DrawCard(item);
            cardPanelsInDeck.Add(cardObj);
        }



        int nCards = cardPanelsInDeck.Count;
        if(nCards == 0)
        {
            // With no cards the menu is closed right after opening.
            HideMenu();
            return;
        }

        float cardPanelWidth = cardPrefab.GetComponent<RectTransform>().sizeDelta.x;
        float xSpacing = cardPanelWidth;

        float cardDeckWidth = cardDeck.GetComponent<RectTransform>().rect.width;

        if (nCards * xSpacing > cardDeckWidth)
        {
            // Cards overlap when they don't fit; for example, 4 cards of width 200 in a 600-wide
            // deck get a spacing of 150.
            xSpacing = cardDeckWidth / nCards;
        }


        // Centers the row; for 4 cards at spacing 150 in a 600-wide deck, xStart = 300 - 300 + 75
        // = 75, giving positions 75, 225, 375 and 525.
        float xStart = cardDeckWidth / 2 - (nCards * xSpacing / 2) + xSpacing / 2;

        for (int c = 0; c < nCards;  c++)
        {
            cardPanelsInDeck[c].GetComponent<RectTransform>().anchoredPosition = new Vector2(xStart + (c * xSpacing), 0);
        }


    }


    public void SelectCard(object cardToShow)
    {
        // Only the first child is removed; Destroy takes effect at the end of the frame.
        if (selectedCardHolder.childCount > 0)
        {
            Destroy(selectedCardHolder.GetChild(0).gameObject);
        }


        if (cardToShow is Feat)
        {
            Feat feat = (Feat)cardToShow;
            GameObject cardObj = Instantiate(featPanelPrefab, selectedCardHolder);
            FeatPanel panel = cardObj.GetComponent<FeatPanel>();
            panel.DrawFeat(feat);
        }
        else if (cardToShow is Spell)
        {
            Spell spell = (Spell)cardToShow;
            GameObject cardObj = Instantiate(spellPanelPrefab, selectedCardHolder);
            SpellPanel panel = cardObj.GetComponent<SpellPanel>();
            panel.DrawSpell(spell);
        }
        else if (cardToShow is Item)
        {
            Item item = (Item)cardToShow;
            GameObject cardObj = Instantiate(itemPanelPrefab, selectedCardHolder);
            ItemPanel panel = cardObj.GetComponent<ItemPanel>();
            panel.DrawItem(item);
        }

        currentCard = cardToShow;


        foreach (var card in cardPanelsInDeck)
        {
            // `==` on `object` compares references, so the highlight matches the exact card
            // instance drawn in the deck.
            if (card.GetComponent<CardPanel>().currentCard == currentCard)
            {
                highlightCardEffect.transform.position = card.transform.position;
                highlightCardEffect.gameObject.SetActive(true);

                // Moving the highlight to the end first means its old slot can't shift the card's
                // index when it is read; when both share a parent, index + 1 then places the
                // highlight right after the card and draws it over that card.
                highlightCardEffect.SetAsLastSibling();

                highlightCardEffect.SetSiblingIndex(card.transform.GetSiblingIndex() + 1);
                break;
            }
        }

    }

    public void ShowMenu()
    {
        ShowMenu(null, null);
    }
    
    public void ShowMenu(ModelPiece modelToShow, object cardToShow)
    {
        if(modelToShow == null)
        {
            modelToShow = gc.selectedModelPiece;
        }

        model = modelToShow;

        gc.tapSelfTimer = 0;

        gameObject.SetActive(true);

        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        // Canceling stops a running fade-out whose completion would otherwise deactivate the menu
        // just after it opens.
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 1, 0.3f);

        highlightCardEffect.gameObject.SetActive(false);

        DrawCards();

        if (cardToShow != null)
        {
            SelectCard(cardToShow);
        }
        else if (selectedCardHolder.childCount > 0)
        {
            Destroy(selectedCardHolder.GetChild(0).gameObject);
        }



        Analytics.CustomEvent("OpenCardMenu");
        FirebaseAnalytics.LogEvent("OpenCardMenu");
    }

    public void HideMenu()
    {
        // Canceling a fade-in that is still running keeps it from fighting the fade-out.
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
