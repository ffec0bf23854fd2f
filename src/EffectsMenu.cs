/*
 * Shows a scrolling text list of the spells, items and feats currently in effect on one model
 * piece, fading the panel in and out with LeanTween. ShowMenu picks the model, rebuilds the text
 * through DrawEffects, starts the fade-in and logs an open event to both Unity Analytics and
 * Firebase. HideMenu fades the panel out and deactivates it only when that fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class EffectsMenu : MonoBehaviour
{

    public GameControl gc;
    public Text textField;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Rebuilds the text from scratch with up to three sections, in the order spells, items, feats.
    /// A section's header is written only when its list has entries, so a model with no effects at
    /// all leaves the field empty.
    /// </summary>
    void DrawEffects(ModelPiece model){
        textField.text = string.Empty;
        if(model.spellsInEffect.Count>0){
            textField.text += "Spell Effects:\n\n";
            foreach(Spell spell in model.spellsInEffect){
                textField.text += spell.spellName + " - " + spell.spellDescription + "\n\n\n\n";
            }
        }
        if(model.itemsInEffect.Count>0){
            textField.text += "Item Effects:\n\n";
            foreach(Item item in model.itemsInEffect){
                textField.text += item.itemName + " - " + item.description + "\n\n\n\n";
            }
        }
        if(model.featsInEffect.Count>0){
            textField.text += "Feat Effects:\n\n";
            foreach(Feat feat in model.featsInEffect){
                textField.text += feat.featName + " - " + feat.featDescription + "\n\n\n\n";
            }
        }
    }

    /// <summary>
    /// When no model is passed, or the one passed is a destroyed Unity object, the game's currently
    /// selected piece is shown instead.
    /// </summary>
    public void ShowMenu(ModelPiece modelToShow = null)
    {
        if (!modelToShow)
        {
            modelToShow = gc.selectedModelPiece;
        }
        gc.tapSelfTimer = 0;

        // The object is activated before drawing and fading, because tweens and component lookups
        // are made on it.
        gameObject.SetActive(true);
        DrawEffects(modelToShow);

        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        // Cancelling first stops a running HideMenu fade, whose completion callback would
        // otherwise deactivate the panel right after it reopens.
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 1f, 0.7f);

        Analytics.CustomEvent("OpenEffects");
        Firebase.Analytics.FirebaseAnalytics.LogEvent("OpenEffects");
    }

    public void HideMenu()
    {
        // Deactivation waits for the 0.7 second fade to finish, so the panel stays active and
        // visible while it fades.
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup>(), 0f, 0.7f).setEase(LeanTweenType.easeInOutSine)
            .setOnComplete(() =>
            {
                gameObject.SetActive(false);
            });
    }
}
