/*
 * Pages through a fixed array of tutorial cards shown on a panel that fades in and out. PrevCard
 * and NextCard wrap at both ends: with 4 cards, NextCard from index 3 goes to 0 and PrevCard from
 * 0 goes to 3. ShowTutorial reopens the last viewed card. ShowMenu shows whatever card it is given
 * without changing currentcard.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMenu : MonoBehaviour {

	public Text cardName;
	public Image cardImage;
	public Text cardDescription;
	public TutorialCard[] cards;
	public int currentcard;
	public GameControl gc;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PrevCard()
	{
		currentcard--;
		if(currentcard < 0)
		{
			currentcard = cards.Length-1;
		}
		
		DrawTutorialPrompt(cards[currentcard]);
	}

	public void NextCard()
	{
		currentcard++;
		if(currentcard == cards.Length)
		{
			currentcard = 0;
		}
		
		DrawTutorialPrompt(cards[currentcard]);
	}
	
	void DrawTutorialPrompt(TutorialCard card)
	{
		cardName.text = card.cardName;
		cardImage.sprite = card.sprite;
		cardDescription.text = card.cardDescription;

		gameObject.SetActive(true);
	}
	
	public void ShowTutorial()
	{
		ShowMenu(cards[currentcard]);
	}
	
	public void ShowMenu(TutorialCard card)
	{
		gc.tapSelfTimer = 0;

		gameObject.SetActive(true);
		DrawTutorialPrompt(card);
		// Alpha is reset after drawing, so the fade always starts from invisible. The cancel stops
		// a running fade-out from deactivating the panel.
		gameObject.GetComponent<CanvasGroup>().alpha = 0;
		LeanTween.cancel(gameObject);
		LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 1, 0.7f);
	}

	public void HideMenu()
	{
		LeanTween.cancel(gameObject);
		LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(),0,0.7f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}
}
