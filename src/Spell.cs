using UnityEngine;

public class Spell : MonoBehaviour
{
    public string spellName;
    public string spellDescription;
    public Sprite sprite;
    public int spellRange;
    public bool majorSpell;
    public string magicSchool;
    public bool lineOfSightRequired;
    public int cooldown;
    public int roundsToCooldown;

    public ModelPiece GetModel()
    {
        // The spell object sits under its model in the hierarchy.
        return gameObject.GetComponentInParent<ModelPiece>();
    }
}
