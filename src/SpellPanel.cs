/*
 * Fills a spell card panel from a Spell's fields and decides which of three buttons to show: cast,
 * cast with a power crystal, and reduce cooldown. The buttons' callbacks pass the stored spell to
 * GameControl. DrawSpell reads crystals and feats from GameControl's selected model piece, so that
 * piece must be set before the panel is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellPanel : MonoBehaviour {
	public Spell spell;
	public Text nameText;
	public Text rangeText;
	public Text magicSchoolText;
	public Text descriptionText;
	public Text lOSText;
	public Text frontArcText;
	public Image LOSImageOn;
	public Image LOSImageOff;
	public Image MagicSchoolImage;
	public GameObject castSpellButton;
	public GameObject castAttackSpellUsingPowerCrystalButton;
	public GameObject reduceCoolDownButton;
	GameControl gc;

	// Use this for initialization
	void Start () {
		gc = FindObjectOfType<GameControl>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void DrawSpell(Spell spellToDraw)
	{
		// DrawSpell may be called before Start has run, so GameControl is looked up here if the
		// cached reference is still unset.
		if(!gc){gc = FindObjectOfType<GameControl>();}
		spell = spellToDraw;
		nameText.text = spell.spellName;
		rangeText.text = "Range: " + spell.spellRange.ToString();
		magicSchoolText.text = (spell.majorSpell ? "Major" : "Minor") + " " + spell.magicSchool + " Spell";
		lOSText.text = spell.lineOfSightRequired ? "Line of Sight required" : "No Line of Sight required";
		frontArcText.text = string.Empty;
		descriptionText.text = spell.spellDescription;
		if(spell.sprite){MagicSchoolImage.sprite = spell.sprite;}
		LOSImageOn.gameObject.SetActive(spell.lineOfSightRequired);
		LOSImageOff.gameObject.SetActive(!spell.lineOfSightRequired);
		// The plain cast button needs the spell's model to be waiting for an order and to allow
		// this spell this turn. The crystal button below reuses this result.
		castSpellButton.SetActive(spell.GetModel().IsWaitingOrder() && spell.GetModel().CanCastThisSpellThisTurn(spell));

		// A spell still cooling down rotates the whole panel and shrinks it to 70%: a quarter turn
		// for one round left, a half turn for two or more. The cooldown button gets the opposite
		// rotation, so it keeps the panel's unrotated orientation. A model under the Focus feat
		// skips both turns.
		if(spell.roundsToCooldown == 1 && !gc.selectedModelPiece.IsAffectedByFeat(FeatType.Focus))
		{
			transform.localRotation = Quaternion.Euler(0,0,90);
			transform.localScale = Vector3.one * 0.7f;
			reduceCoolDownButton.transform.localRotation = Quaternion.Euler(0,0,-90);
		}
		if(spell.roundsToCooldown >= 2 && !gc.selectedModelPiece.IsAffectedByFeat(FeatType.Focus))
		{
			transform.localRotation = Quaternion.Euler(0,0,180);
			transform.localScale = Vector3.one * 0.7f;
			reduceCoolDownButton.transform.localRotation = Quaternion.Euler(0,0,-180);
		}

		// For casting, the strongest crystal held is picked: power 3, then 2, then 1.
		Item crystal = gc.selectedModelPiece.GetItemOfType(ItemType.EnergyCrystalPower3);
		if(!crystal){crystal = gc.selectedModelPiece.GetItemOfType(ItemType.EnergyCrystalPower2);}
		if(!crystal){crystal = gc.selectedModelPiece.GetItemOfType(ItemType.EnergyCrystalPower1);}
		
		// For cooldown reduction the order is reversed, so the weakest crystal held is offered.
		Item remcrystal = gc.selectedModelPiece.GetItemOfType(ItemType.EnergyCrystalPower1);
		if(!remcrystal){remcrystal = gc.selectedModelPiece.GetItemOfType(ItemType.EnergyCrystalPower2);}
		if(!remcrystal){remcrystal = gc.selectedModelPiece.GetItemOfType(ItemType.EnergyCrystalPower3);}
		reduceCoolDownButton.SetActive(spell.roundsToCooldown > 0 && remcrystal);
		// activeInHierarchy is also false while the panel itself is inactive, and the label is
		// then left as it was.
		if(reduceCoolDownButton.activeInHierarchy && remcrystal)
		{reduceCoolDownButton.transform.Find("Text").GetComponent<Text>().text = "Reduce Cooldown using " + remcrystal.itemName;}
		
		// Casting with a crystal is offered beside the cast button, when the spell may be cast.
		castAttackSpellUsingPowerCrystalButton.SetActive(castSpellButton.activeSelf && crystal);
		if(castAttackSpellUsingPowerCrystalButton.activeInHierarchy)
		{
			castAttackSpellUsingPowerCrystalButton.transform.Find("Text").GetComponent<Text>().text = "Cast Spell using " + crystal.itemName;
			// When both cast buttons show, the plain one moves to x = -64 at its current height.
			castSpellButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-64,castSpellButton.GetComponent<RectTransform>().anchoredPosition.y);
		}
	}
	
	/// <summary>
	/// Each callback passes the spell last set by DrawSpell to GameControl.
	/// </summary>
	public void CastSpell()
	{
		gc.CastSpell(spell);
	}
	public void ReduceCoolDown()
	{
		gc.ReduceCoolDownOnSpell(spell);
	}
	
	public void CastAttackSpellUsingPowerCrystal()
	{
		gc.CastAttackSpellUsingPowerCrystal(spell);
	}
}
