/*
 * Shows a model's feats as a horizontal row of FeatPanel cards that fades in and out with
 * LeanTween. ShowMenu picks the model, clears and rebuilds the row through DrawFeats, starts the
 * fade and logs an open event to Unity Analytics and Firebase. HideMenu fades out and deactivates
 * when the fade ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class FeatsMenu : MonoBehaviour
{

    public RectTransform contentRect;
    public GameControl gc;
    public GameObject featPanelPrefab;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void DrawFeats(List<Feat> featList)
    {
        // Old cards are destroyed before new ones are made. Unity's Destroy takes effect at the
        // end of the frame, so the old cards still exist while the new ones are added.
        foreach (Transform child in contentRect.transform)
        {
            Destroy(child.gameObject);
        }

        float width = featPanelPrefab.GetComponent<RectTransform>().sizeDelta.x;
        // The content width is the card count times the prefab's width. For example, 4 cards of
        // 300 units give 1200.
        contentRect.sizeDelta = new Vector2(featList.Count * width, contentRect.sizeDelta.y);

        // The row's horizontal anchored position is reset to minus one card width on each redraw.
        contentRect.anchoredPosition = new Vector2(-width, contentRect.anchoredPosition.y);

        foreach (Feat feat in featList)
        {
            GameObject newFeatPanel = Instantiate(featPanelPrefab, contentRect.transform);
            FeatPanel featPanelControl = newFeatPanel.GetComponent<FeatPanel>();
            featPanelControl.DrawFeat(feat);
        }
    }

    public void ShowMenu(ModelPiece modelToShow = null)
    {
        // With no model passed, or a destroyed one, the currently selected piece is used.
        if (!modelToShow)
        {
            modelToShow = gc.selectedModelPiece;
        }
        gc.tapSelfTimer = 0;

        gameObject.SetActive(true);
        DrawFeats(modelToShow.feats);

        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        // Cancelling stops a running hide fade, whose completion callback would otherwise
        // deactivate the reopened menu.
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 1f, 0.7f);

        Analytics.CustomEvent("OpenFeats");
        Firebase.Analytics.FirebaseAnalytics.LogEvent("OpenFeats");
    }

    public void HideMenu()
    {
        LeanTween.cancel(gameObject);
        // The object stays active during the 0.7 second fade-out and is deactivated only when the
        // fade finishes.
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0f, 0.7f).setEase(LeanTweenType.easeInOutSine)
            .setOnComplete(() =>
            {
                gameObject.SetActive(false);
            });
    }
}
