/*
 * Writes a piece's name, and its wounds out of maxWounds, into two text fields, adding a gold line
 * when the piece is a Hero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelInfo : MonoBehaviour
{
    public Text modelNameText;
    public Text modelInfoText;

    public void DrawModelInfo(ModelPiece model)
    {
        modelNameText.text = model.modelName;
        modelInfoText.text = "Wounds: " + model.wounds + " of " + model.maxWounds;
        if (model is Hero)
        {
            modelInfoText.text += "\nGold: " + ((Hero)model).GetGoldCount();
        }
    }
}
