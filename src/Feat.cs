/*
 * Holds one hero feat: whether it can be used right now, and what happens when it is used.
 * CanUseFeatNow checks turn state and the feat type's own conditions; FeatPanel shows the use
 * button from it. ActivateFeat marks the feat used and applies it to its model. By type it affects
 * adjacent enemies, starts a multi-target fight, reveals hidden doors and traps, opens the
 * treasure menu or removes traps. It then plays the shared effect, sound and animation, and may
 * return the game to waiting for orders. The model is always found as the nearest ModelPiece on
 * this object or its parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feat : MonoBehaviour
{

    public string featName;
    public FeatType featType;
    public GameControl gc;
    public bool usedThisGame;
    public string featDescription;
    public int turnsInEffect;
    public Sprite sprite;
    public GameObject effectPrefab;
    public GameObject effectPrefab2;
    public AudioClip audioUseFeat;

    // Use this for initialization
    void Start()
    {
        gc = FindObjectOfType<GameControl>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool CanUseFeatNow()
    {
        // No feat may be used once the model has attacked or cast a spell this turn, or while
        // something is taking away its turn.
        if (GetModel().attacksThisTurn > 0 ||
                GetModel().spellsCastThisTurn.Count > 0 ||
                GetModel().IsAffectedByThingsThatTakeAwayATurn())
        {
            return false;
        }
        if (featType == FeatType.SearchForTrapsAndDoors)
        {
            // No monsters on ANY tile in room
            foreach (FloorTile floorTile in GetModel().currentTiles[0].room.tilesInRoom)
            {
                if (floorTile.GetOpponentOnThisTile(GetModel()))
                {
                    return false;
                }
            }
            // Search feats return here without checking usedThisGame. Each can be used again in
            // later rooms, but not in a room already searched for that kind. Neither search is
            // allowed while the model is under either search effect.
            return !GetModel().currentTiles[0].room.searchedForDoorsAndTraps && !GetModel().IsAffectedByFeat(FeatType.SearchForTrapsAndDoors) && !GetModel().IsAffectedByFeat(FeatType.SearchForTreasure);
        }
        else if (featType == FeatType.SearchForTreasure)
        {
            foreach (FloorTile floorTile in GetModel().currentTiles[0].room.tilesInRoom)
            {
                if (floorTile.GetOpponentOnThisTile(GetModel()))
                {
                    return false;
                }
            }
            return !GetModel().currentTiles[0].room.searchedForTreasure && !GetModel().IsAffectedByFeat(FeatType.SearchForTreasure) && !GetModel().IsAffectedByFeat(FeatType.SearchForTrapsAndDoors);
        }
        else if (featType == FeatType.WhirlWind)
        {
            EnemyMinion[] enemyMinions = FindObjectsOfType<EnemyMinion>();
            int enemyCount = 0;
            foreach (EnemyMinion enemyMinion in enemyMinions)
            {
                // Whirlwind needs at least one enemy minion on an adjacent tile; if there is one,
                // it then falls through to the once-per-game check at the end.
                if (enemyMinion.StandingOnListOfTiles(GetModel().GetTilesAdjacentNormal()))
                {
                    enemyCount++;
                }
            }
            if (enemyCount == 0)
            {
                return false;
            }
        }
        else if (featType == FeatType.DisarmTraps)
        {
            // Disarming also skips usedThisGame: it is allowed whenever at least one adjacent trap
            // is already revealed.
            foreach (FloorTile floorTile in GetModel().GetTilesAdjacentNormal())
            {
                Trap trap = floorTile.GetModelOfTypeOnThisTile(typeof(Trap)) as Trap;
                if (trap && !trap.hidden)
                {
                    return true;
                }
            }
            return false;
        }
        return !usedThisGame;
    }

    /// <summary>
    /// Looked up again on every call rather than stored, so the result follows the feat if it is
    /// moved under a different piece.
    /// </summary>
    public ModelPiece GetModel()
    {
        return gameObject.GetComponentInParent<ModelPiece>();
    }

    public void ActivateFeat()
    {
        // The effect is added to the model before the type-specific work, so the IsAffectedByFeat
        // checks in CanUseFeatNow already see it.
        usedThisGame = true;
        GetModel().AddFeatEffect(this);
        if (featType == FeatType.AlteredFate)
        {
            EnemyMinion[] enemyMinions = FindObjectsOfType<EnemyMinion>();

            foreach (EnemyMinion enemyMinion in enemyMinions)
            {
                // Every adjacent enemy minion also receives this feat's effect and is marked
                // summoning-sick.
                if (enemyMinion.StandingOnListOfTiles(GetModel().GetTilesAdjacentNormal()))
                {
                    enemyMinion.AddFeatEffect(this);
                    enemyMinion.summoningSick = true;
                }
            }
            gc.overlayMenu.DrawPrompt(GetModel().modelName + " performs feat " + featName + ". He may not be wounded this Turn. Tap to continue.");
        }
        else if (featType == FeatType.WhirlWind)
        {
            // The shared target list is cleared first so that only the minions adjacent at this
            // moment are fought. The fight starts against the first target.
            gc.multipleCombatTargets.Clear();
            EnemyMinion[] enemyMinions = FindObjectsOfType<EnemyMinion>();
            foreach (EnemyMinion enemyMinion in enemyMinions)
            {
                if (enemyMinion.StandingOnListOfTiles(GetModel().GetTilesAdjacentNormal()))
                {
                    gc.multipleCombatTargets.Add(enemyMinion);
                }
            }
            if (gc.multipleCombatTargets.Count > 0)
            {
                gc.InitiateFight(gc.multipleCombatTargets[0]);
            }
            // This early return skips the shared tail below: no effect prefab, sound, animation,
            // highlight clearing or stage reset for Whirlwind.
            return;
        }
        else if (featType == FeatType.HailOfArrows)
        {
            gc.overlayMenu.DrawPrompt(GetModel().modelName + " performs feat " + featName + ". She may now shoot up to 3 times this Turn. Tap to continue.");
        }
        else if (featType == FeatType.Focus)
        {
            gc.overlayMenu.DrawPrompt(GetModel().modelName + " performs feat " + featName + ". He may now cast up to 3 different Major spells this Turn without cooldown. Tap to continue.");
        }
        else if (featType == FeatType.SearchForTrapsAndDoors)
        {
            Room room = GetModel().currentTiles[0].GetRoom();
            if (!room.searchedForDoorsAndTraps)
            {
                // Room has not been previously searched
                foreach (FloorTile floorTile in room.GetTilesInRoom())
                {
                    // Each tile in the room gets a search effect that is destroyed after 3
                    // seconds.
                    GameObject effect = Instantiate(effectPrefab2, floorTile.transform);
                    Destroy(effect, 3f);
                }

                // Revealing waits half a second after the tile effects start, and the room is only
                // marked searched inside this delayed call.
                LeanTween.delayedCall(.5f, () =>
                {
                    room.searchedForDoorsAndTraps = true;
                    AutoOpeningDoor[] autodoors = room.GetComponentsInChildren<AutoOpeningDoor>();
                    foreach (AutoOpeningDoor autoDoor in autodoors)
                    {
                        if (autoDoor.hidden)
                        {
                            autoDoor.RevealAndReplaceWalls();
                            gc.overlayMenu.AddGameLogText("Found a hidden door!");
                            // A newly revealed door is opened straight away when the selected
                            // piece is standing on one of its tiles.
                            if (gc.selectedModelPiece.StandingOnListOfTiles(autoDoor.currentTiles))
                            {
                                autoDoor.OpenAndRevealRoom();
                            }
                        }
                    }
                    Trap[] traps = room.GetComponentsInChildren<Trap>();
                    foreach (Trap trap in traps)
                    {
                        if (trap.hidden)
                        {
                            trap.RevealTrap();
                            gc.overlayMenu.AddGameLogText("Found a hidden trap!");
                        }
                    }
                });
            }
            else
            {
                gc.overlayMenu.AddGameLogText("Room already searched for Traps and Doors.");
            }
            // This prompt is shown whether or not the room had already been searched.
            gc.overlayMenu.DrawPrompt(GetModel().modelName + " searches the area. Hidden traps and doors revealed.");
        }
        else if (featType == FeatType.SearchForTreasure)
        {
            Room room = GetModel().currentTiles[0].GetRoom();
            if (!room.searchedForTreasure)
            {
                // Room has not been previously searched
                foreach (FloorTile floorTile in room.GetTilesInRoom())
                {
                    GameObject effect = Instantiate(effectPrefab2, floorTile.transform);
                    Destroy(effect, 3f);
                }
                // The room is marked searched right after the treasure menu is opened, so a second
                // search in the same room is refused.
                gc.treasureMenu.ShowMenu(GetModel());

                room.searchedForTreasure = true;
            }
        }
        else if (featType == FeatType.DisarmTraps)
        {
            foreach (FloorTile floorTile in GetModel().GetTilesAdjacentNormal())
            {
                Trap trap = floorTile.GetModelOfTypeOnThisTile(typeof(Trap)) as Trap;
                if (trap && !trap.hidden)
                {
                    // Random.Range with integers excludes the upper bound, so this is a die roll
                    // from 1 to 6. Only a 6 costs a wound.
                    int rollResult = UnityEngine.Random.Range(1, 7);
                    if (rollResult == 6)
                    {
                        gc.overlayMenu.AddGameLogText(GetModel().modelName + " springs the trap and takes 1 wound!");
                        gc.ProcessCombatEffect(GetModel().AddWounds(1), GetModel());
                    }
                    else
                    {
                        gc.overlayMenu.AddGameLogText(GetModel().modelName + " removes the adjacent trap.");
                    }
                    // The trap is removed whatever the roll, and each adjacent revealed trap gets
                    // its own roll.
                    trap.RemovePiece();
                    gc.overlayMenu.DrawPrompt(GetModel().modelName + " removes the adjacent trap.");
                }
            }
        }
        // The general effect is parented to the model and destroyed after 5 seconds.
        if (effectPrefab)
        {
            GameObject effect = Instantiate(effectPrefab, GetModel().transform);
            Destroy(effect, 5f);
        }
        gc.PlayClip(audioUseFeat);
        GetModel().AnimateActivateFeat();
        gc.RemoveFloorHighlights();
        // When used mid-move, input is blocked for 1 second. The stage is then reset to waiting
        // for orders and the selected piece is selected again.
        if (gc.gameStage == GameStage.HeroSelectedAndMoving)
        {
            gc.disableInteractions = true;
            LeanTween.delayedCall(1f, () =>
            {
                gc.disableInteractions = false;
                gc.gameStage = GameStage.WaitingOrder;
                gc.SelectModel(gc.selectedModelPiece);
            });
        }
    }


}
