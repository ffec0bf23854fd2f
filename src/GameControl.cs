using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds the game's state and its menus, and runs fights, spells and their effects.
/// </summary>
public class GameControl : MonoBehaviour
{
    public GameState gameState;
    public GameStage gameStage;
    public ModelPiece selectedModelPiece;
    public ModelPiece defendingModelPiece;
    public bool disableInteractions;
    public Vector3 cameraFocus;
    public float tapSelfTimer;
    public List<Hero> heroes = new List<Hero>();
    public MapControl currentMap;
    public float worldScale = 1;
    public List<ModelPiece> multipleCombatTargets = new List<ModelPiece>();

    public OverlayMenu overlayMenu;
    public InfoPanel infoPanel;
    public TreasureMenu treasureMenu;
    public TutorialMenu tutorialMenu;
    public EndGameWinMenu endGameWinMenu;
    public EndGameLoseMenu endGameLoseMenu;
    public DefeatedInfo defeatedInfo;

    public GameObject movementHighlightPrefab;
    public GameObject attackHighlightPrefab;
    public GameObject pathHighlightPrefab;
    public GameObject castingHighlightPrefab;
    public GameObject dicePrefab;

    public bool IsPointerOverUIObject()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }

    /// <summary>
    /// Selects the piece and highlights the tiles next to it: attack where a defender stands,
    /// movement where the tile is free.
    /// </summary>
    public void SelectModel(ModelPiece model)
    {
        RemoveFloorHighlights();
        selectedModelPiece = model;
        foreach (FloorTile floorTile in model.GetTilesAdjacentNormal())
        {
            if (floorTile.GetDefenderOnThisTile(model))
            {
                floorTile.HighlightAttack();
            }
            else if (!floorTile.IsOccupiedByNonToken())
            {
                floorTile.HighlightMovement();
            }
        }
    }

    public void ActivateFeat(Feat feat)
    {
        feat.ActivateFeat();
    }

    public void InitiateFight(ModelPiece defender)
    {
        Fight(selectedModelPiece, defender);
    }

    public void EnemyFightInitated(EnemyMinion attacker, Hero defender)
    {
        Fight(attacker, defender);
    }

    /// <summary>
    /// The attacker rolls one die per combat die; each 4, 5 or 6 is a hit. Two seconds later, when
    /// the dice have turned, the defender takes the hits, and the next of multipleCombatTargets,
    /// if any, is fought.
    /// </summary>
    void Fight(ModelPiece attacker, ModelPiece defender)
    {
        defendingModelPiece = defender;
        cameraFocus = defender.transform.position;
        disableInteractions = true;
        attacker.attacksThisTurn++;
        defeatedInfo.ShowFight();

        int hits = 0;
        List<DiceControl> dice = new List<DiceControl>();
        for (int d = 0; d < attacker.combatDice; d++)
        {
            DiceControl die = Instantiate(dicePrefab).GetComponent<DiceControl>();
            die.transform.position = defender.transform.position + Vector3.up + Vector3.right * (d * 0.5f);
            die.numberInt = Random.Range(1, 7);
            die.testOn = true;
            if (die.numberInt >= 4)
            {
                hits++;
            }
            dice.Add(die);
        }

        LeanTween.delayedCall(2f, () =>
        {
            foreach (DiceControl die in dice)
            {
                die.PopOff();
            }
            defeatedInfo.HideAll();
            ProcessCombatEffect(defender.AddWounds(hits), defender);
            defendingModelPiece = null;
            disableInteractions = false;
            multipleCombatTargets.Remove(defender);
            if (multipleCombatTargets.Count > 0)
            {
                InitiateFight(multipleCombatTargets[0]);
            }
        });
    }

    /// <summary>
    /// Shows the effect; a Destroyed piece is removed, and the last hero destroyed loses the game.
    /// </summary>
    public void ProcessCombatEffect(WoundEffects effect, ModelPiece model)
    {
        defeatedInfo.ShowEffect(effect);
        if (effect != WoundEffects.None)
        {
            overlayMenu.AddGameLogText(model.modelName + " is " + effect + ".");
        }
        if (effect == WoundEffects.Destroyed)
        {
            model.RemovePiece();
            if (model is Hero && heroes.Remove((Hero)model) && heroes.Count == 0)
            {
                endGameLoseMenu.ShowMenu();
            }
        }
    }

    public void PlayClip(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public void RemoveFloorHighlights()
    {
        foreach (FloorTile floorTile in currentMap.GetAllFloorTiles())
        {
            floorTile.RemoveAttackHighlight();
            floorTile.RemoveMovementHighlight();
            floorTile.RemovePathHighlight();
            floorTile.RemoveCastingHighlight();
        }
    }

    /// <summary>
    /// The spell's model records the cast; the cooldown starts unless the model is under Focus.
    /// </summary>
    public void CastSpell(Spell spell)
    {
        ModelPiece model = spell.GetModel();
        model.spellsCastThisTurn.Add(spell);
        model.spellsInEffect.Add(spell);
        if (!model.IsAffectedByFeat(FeatType.Focus))
        {
            spell.roundsToCooldown = spell.cooldown;
        }
        overlayMenu.AddGameLogText(model.modelName + " casts " + spell.spellName + ".");
    }

    public void ReduceCoolDownOnSpell(Spell spell)
    {
        // The weakest crystal is used first.
        Item crystal = GetCrystal(ItemType.EnergyCrystalPower1, ItemType.EnergyCrystalPower2, ItemType.EnergyCrystalPower3);
        if (crystal)
        {
            crystal.UseItem();
            spell.roundsToCooldown--;
        }
    }

    public void CastAttackSpellUsingPowerCrystal(Spell spell)
    {
        // The strongest crystal is used first.
        Item crystal = GetCrystal(ItemType.EnergyCrystalPower3, ItemType.EnergyCrystalPower2, ItemType.EnergyCrystalPower1);
        if (crystal)
        {
            crystal.UseItem();
            CastSpell(spell);
        }
    }

    Item GetCrystal(params ItemType[] order)
    {
        foreach (ItemType itemType in order)
        {
            Item crystal = selectedModelPiece.GetItemOfType(itemType);
            if (crystal)
            {
                return crystal;
            }
        }
        return null;
    }

    public void PlayerWinsGame()
    {
        endGameWinMenu.ShowMenu();
    }
}
