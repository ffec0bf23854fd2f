using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece on the board: hero, enemy, furniture or token. It stands on its currentTiles, and those
/// tiles list it in occupyingModelPieces.
/// </summary>
public class ModelPiece : MonoBehaviour
{
    public string modelName;
    public ModelPieceType modelPieceType;
    public int combatDice;
    public int wounds;
    public int maxWounds;
    public WoundEffects woundEffect = WoundEffects.Destroyed;
    public bool summoningSick;
    public List<FloorTile> currentTiles = new List<FloorTile>();
    public List<Feat> feats = new List<Feat>();
    public List<Spell> spellList = new List<Spell>();
    public List<Item> currentItems = new List<Item>();
    public List<Spell> spellsInEffect = new List<Spell>();
    public List<Item> itemsInEffect = new List<Item>();
    public List<Feat> featsInEffect = new List<Feat>();
    public int attacksThisTurn;
    public List<Spell> spellsCastThisTurn = new List<Spell>();
    protected GameControl gc;

    // Use this for initialization
    void Start()
    {
        gc = FindObjectOfType<GameControl>();
    }

    /// <summary>
    /// For a piece made at run time: it takes the floor tile under it, runs its Create triggers and
    /// fires a trigger point on that tile that it may set off.
    /// </summary>
    public void SpawnModelSetup()
    {
        gc = FindObjectOfType<GameControl>();
        foreach (FloorTile floorTile in gc.currentMap.GetAllFloorTiles())
        {
            if (Vector3.Distance(floorTile.transform.position, transform.position) < 0.495f * gc.worldScale)
            {
                currentTiles.Add(floorTile);
                floorTile.occupyingModelPieces.Add(this);
            }
        }
        foreach (TriggerAction ta in GetComponents<TriggerAction>())
        {
            ta.TriggerCreateAction();
        }
        foreach (FloorTile floorTile in currentTiles)
        {
            TriggerPoint triggerPoint = floorTile.GetModelOfTypeOnThisTile(typeof(TriggerPoint)) as TriggerPoint;
            if (triggerPoint && (triggerPoint.specificModelsTriggerOnly.Count == 0 || triggerPoint.specificModelsTriggerOnly.Contains(this)))
            {
                triggerPoint.FireTrigger();
            }
        }
    }

    public bool IsWaitingOrder()
    {
        return gc.selectedModelPiece == this && gc.gameStage == GameStage.WaitingOrder;
    }

    public bool IsAffectedByThingsThatTakeAwayATurn()
    {
        return summoningSick;
    }

    public bool IsAffectedByFeat(FeatType featType)
    {
        foreach (Feat feat in featsInEffect)
        {
            if (feat.featType == featType)
            {
                return true;
            }
        }
        return false;
    }

    public void AddFeatEffect(Feat feat)
    {
        featsInEffect.Add(feat);
    }

    /// <summary>
    /// A spell is cast once a turn, and not while it cools down unless the piece is under Focus.
    /// </summary>
    public bool CanCastThisSpellThisTurn(Spell spell)
    {
        return !spellsCastThisTurn.Contains(spell) && (spell.roundsToCooldown == 0 || IsAffectedByFeat(FeatType.Focus));
    }

    public Item GetItemOfType(ItemType itemType)
    {
        foreach (Item item in currentItems)
        {
            if (item.itemType == itemType)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The tiles at 0, 90, 180 and 270 degrees of each of its tiles, each once, none of its own.
    /// </summary>
    public List<FloorTile> GetTilesAdjacentNormal()
    {
        List<FloorTile> adjacentTiles = new List<FloorTile>();
        foreach (FloorTile floorTile in currentTiles)
        {
            for (int direction = 0; direction < 360; direction += 90)
            {
                FloorTile nextTile = floorTile.GetTileInDirection(direction);
                if (nextTile && !adjacentTiles.Contains(nextTile) && !currentTiles.Contains(nextTile))
                {
                    adjacentTiles.Add(nextTile);
                }
            }
        }
        return adjacentTiles;
    }

    public bool StandingOnListOfTiles(List<FloorTile> tiles)
    {
        foreach (FloorTile floorTile in currentTiles)
        {
            if (tiles.Contains(floorTile))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the Hurt triggers when the piece takes wounds. Returns the piece's wound effect once its wounds reach maxWounds,
    /// otherwise None.
    /// </summary>
    public WoundEffects AddWounds(int newWounds)
    {
        wounds += newWounds;
        if (newWounds > 0)
        {
            foreach (TriggerAction ta in GetComponents<TriggerAction>())
            {
                ta.TriggerHurtAction();
            }
        }
        return wounds >= maxWounds ? woundEffect : WoundEffects.None;
    }

    /// <summary>
    /// The Remove triggers run while the piece still stands on its tiles; then it leaves them and
    /// is destroyed after delay seconds.
    /// </summary>
    public void RemovePiece(float delay = 0)
    {
        foreach (TriggerAction ta in GetComponents<TriggerAction>())
        {
            ta.TriggerRemoveAction();
        }
        foreach (FloorTile floorTile in currentTiles)
        {
            floorTile.occupyingModelPieces.Remove(this);
        }
        Destroy(gameObject, delay);
    }

    public void AnimateActivateFeat()
    {
        Vector3 position = transform.position;
        LeanTween.move(gameObject, position + Vector3.up * 0.5f, 0.2f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            LeanTween.move(gameObject, position, 0.2f).setEase(LeanTweenType.easeInOutSine);
        });
    }
}
