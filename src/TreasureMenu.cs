/*
 * Shows treasure cards and deals them from a deck that refills from the full card set when empty,
 * so every card comes up once before any repeats. ShowMenu draws a random card for the given or
 * selected hero, fades the card in and then applies it through Treasure.GiveTreasureToHero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasureMenu : MonoBehaviour {

	public Treasure currentTreasure;
	public Treasure[] treasureCards;
	public Text cardName;
	public Image cardImage;
	public Text cardDescription;
	public GameControl gc;
	public List<Treasure> treasureDeck = new List<Treasure>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ShowTreasure(Treasure treasure)
	{
		currentTreasure = treasure;
		cardName.text = currentTreasure.treasureName;
		if(currentTreasure.treasureType == TreasureType.Item)
		{
			// Item cards show the item prefab's sprite, so their prefab must carry an Item
			// component.
			cardImage.sprite = currentTreasure.item.GetComponent<Item>().sprite;
		}
		else
		{
			cardImage.sprite = currentTreasure.sprite;
		}
		cardDescription.text = currentTreasure.treasureDescription;

		gameObject.SetActive(true);

		gameObject.GetComponent<CanvasGroup>().alpha = 0;
		LeanTween.cancel(gameObject);
		LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 1, 0.7f);
		// Later siblings draw on top, so this places the panel just under the last sibling.
		transform.SetSiblingIndex(transform.parent.childCount - 2);
	}

	void DrawRandomTreasureForHero(Hero hero)
	{
		if(treasureDeck.Count == 0)
		{
			treasureDeck.AddRange(treasureCards);
			Debug.Log("Shuffling treasure deck cards: " + treasureDeck.Count);
		}

		// Integer Random.Range excludes its upper bound, so with 5 cards the index runs from 0 to
		// 4.
		Treasure newTreasure = treasureDeck[Random.Range(0, treasureDeck.Count)];
		treasureDeck.Remove(newTreasure);

		ShowTreasure(newTreasure);
		currentTreasure.GiveTreasureToHero(hero);
	}

	public Treasure ShowMenu(ModelPiece modelToShow = null)
	{
		if(modelToShow == null){modelToShow = gc.selectedModelPiece;}
		gc.tapSelfTimer = 0;
		gameObject.SetActive(true);
		// The cast throws if the model is not a Hero.
		DrawRandomTreasureForHero((Hero)modelToShow);
		return currentTreasure;
	}

	public void HideMenu()
	{
		LeanTween.cancel(gameObject);
		// The panel is deactivated only once the fade-out completes. Cancelling first stops a
		// running fade-in from competing with it.
		LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(),0,0.7f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}
}
