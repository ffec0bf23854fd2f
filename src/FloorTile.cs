/*
 * Represents one square of the board. It finds its neighbours in eight directions at 45-degree
 * steps and builds walls on the four main sides that have no neighbour in the same room. It also
 * keeps track of the pieces standing on it and answers queries about them. Neighbour lookups are
 * cached in two matching lists, so repeated direction queries skip the position search. Highlight
 * methods place one marker per kind, raised by small heights, and the Remove methods destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorTile : MonoBehaviour
{

    public GameControl gc;
    public bool testFunction;
    public GameObject movementHighlight;
    public GameObject attackHighlight;
    public GameObject pathHighlight;
    public GameObject castingHighlight;
    public GameObject effectPrefab;
    public MapControl mc;

    /// <summary>
    /// Pieces currently on this tile. The queries below return the first match in list order.
    /// </summary>
    public List<ModelPiece> occupyingModelPieces = new List<ModelPiece>();

    public Room room;

    /// <summary>
    /// Parallel lists: the tile at tilesNearby[i] is the neighbour in directions[i]. A null entry
    /// records that no tile was found, and it is cached as well.
    /// </summary>
    public List<int> directions = new List<int>();
    public List<FloorTile> tilesNearby = new List<FloorTile>();
    public List<Wall> walls = new List<Wall>();


    // Use this for initialization
    void Start()
    {
        gc = FindObjectOfType<GameControl>();
        mc = GetComponentInParent<MapControl>();
        MakeWalls();
    }

    /// <summary>
    /// Rebuilding starts by destroying the old walls and clearing the neighbour cache, so every
    /// direction is looked up again. Diagonals are looked up only to fill the cache; only the main
    /// directions 0, 90, 180 and 270 can get a wall.
    /// </summary>
    void MakeWalls()
    {
        foreach (Wall wall in walls)
        {
            Destroy(wall.gameObject);
        }
        walls.Clear();

        directions.Clear();
        tilesNearby.Clear();

        if (!GetTileInDirection(0))
        {
            MakeWallFacing(0);
        }
        GetTileInDirection(45);
        if (!GetTileInDirection(90))
        {
            MakeWallFacing(90);
        }
        GetTileInDirection(135);
        if (!GetTileInDirection(180))
        {
            MakeWallFacing(180);
        }
        GetTileInDirection(225);
        if (!GetTileInDirection(270))
        {
            MakeWallFacing(270);
        }
        GetTileInDirection(315);
    }

    void MakeWallFacing(int direction)
    {
        // The wall sits one world-scale step from the tile's centre: 0 is +Z, 90 is +X, 180 is -Z
        // and 270 is -X. It is turned by direction plus 180 degrees.
        Vector3 offset = Vector3.forward * gc.worldScale;

        if (direction == 90)
        {
            offset = Vector3.right * gc.worldScale;
        }
        else if (direction == 180)
        {
            offset = -Vector3.forward * gc.worldScale;
        }
        else if (direction == 270)
        {
            offset = -Vector3.right * gc.worldScale;
        }

        // The wall is created under the tile's parent, not under the tile itself.
        GameObject wall = Instantiate(gc.currentMap.wallDefault, transform.parent);
        wall.transform.position = transform.position + offset;
        wall.transform.rotation = Quaternion.Euler(0, direction + 180, 0);

        Wall wallCS = wall.GetComponent<Wall>();
        wallCS.direction = direction;

        walls.Add(wallCS);

        // Looks for a tile of another room at this wall's position that already has a wall at this
        // tile's position. If such a wall exists and is not itself marked duplicate, this wall is
        // marked duplicateModel, so a pair of touching tiles marks only one of its two walls.
        foreach (FloorTile floorTile in gc.currentMap.GetAllFloorTiles())
        {
            foreach (Wall wall2 in floorTile.walls)
            {
                if (wall2 != wallCS)
                {
                    if (Vector3.Distance(wallCS.transform.position, floorTile.transform.position) < 0.1f * gc.worldScale &&
                        Vector3.Distance(wall2.transform.position, transform.position) < 0.1f * gc.worldScale &&
                        !wall2.duplicateModel)
                    {
                        wallCS.duplicateModel = true;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first wall whose direction matches, or null when that side has no wall.
    /// </summary>
    public Wall GetWallInDirection(int direction)
    {
        foreach (Wall wall in walls)
        {
            if (wall.direction == direction)
            {
                return wall;
            }
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (testFunction)
        {
            testFunction = false;
        }
    }

    public void HighlightAttack()
    {
        // Removing first keeps one attack marker per tile. The heights 0.02, 0.04 and 0.06 stack
        // the movement, attack, path and casting markers above the floor.
        RemoveAttackHighlight();
        attackHighlight = Instantiate(gc.attackHighlightPrefab, transform);
        attackHighlight.transform.localPosition = Vector3.up * 0.04f;
    }

    public void HighlightMovement()
    {
        RemoveMovementHighlight();
        movementHighlight = Instantiate(gc.movementHighlightPrefab, transform);
        movementHighlight.transform.localPosition = Vector3.up * 0.02f;
    }

    public void HighlightPath()
    {
        RemovePathHighlight();
        pathHighlight = Instantiate(gc.pathHighlightPrefab, transform);
        pathHighlight.transform.localPosition = Vector3.up * 0.06f;
    }

    public void HighlightCasting()
    {
        RemoveCastingHighlight();
        castingHighlight = Instantiate(gc.castingHighlightPrefab, transform);
        castingHighlight.transform.localPosition = Vector3.up * 0.06f;
    }

    public void RemoveAttackHighlight()
    {
        if (attackHighlight != null)
        {
            Destroy(attackHighlight);
        }
    }

    public void RemoveMovementHighlight()
    {
        if (movementHighlight != null)
        {
            Destroy(movementHighlight);
        }
    }

    public void RemovePathHighlight()
    {
        if (pathHighlight != null)
        {
            Destroy(pathHighlight);
        }
    }

    public void RemoveCastingHighlight()
    {
        if (castingHighlight != null)
        {
            Destroy(castingHighlight);
        }
    }

    public FloorTile GetTileInDirection(int facingDirection)
    {
        // Only one wrap of 360 is applied, so inputs from -360 to 719 come out in 0 to 359. For
        // example, -45 becomes 315 and 405 becomes 45.
        if (facingDirection < 0)
        {
            facingDirection += 360;
        }
        if (facingDirection >= 360)
        {
            facingDirection -= 360;
        }

        // A cached direction returns its stored neighbour, which may be null, without searching
        // again.
        if (directions.Contains(facingDirection))
        {
            return tilesNearby[directions.IndexOf(facingDirection)];
        }

        Quaternion rotation = Quaternion.Euler(0, facingDirection, 0);

        // Turning forward by the angle gives the neighbour's position one step away, for example
        // +X for 90.
        FloorTile floorTileNearby = FindTileAtPosition(transform.position + rotation * Vector3.forward * gc.worldScale);
        directions.Add(facingDirection);
        tilesNearby.Add(floorTileNearby);
        return floorTileNearby;
    }

    /// <summary>
    /// Looks up the parent Room on first use and keeps it; the field may also be set from
    /// elsewhere.
    /// </summary>
    public Room GetRoom()
    {
        if (!room)
        {
            room = GetComponentInParent<Room>();
        }
        return room;
    }

    /// <summary>
    /// Only tiles in this tile's own room are searched, so a tile in another room counts as no
    /// neighbour and gets a wall. The 0.495 radius is just under half a tile, so only the tile at
    /// that spot can match.
    /// </summary>
    FloorTile FindTileAtPosition(Vector3 pos)
    {
        foreach (FloorTile floorTile in GetRoom().GetTilesInRoom())
        {
            if (Vector3.Distance(floorTile.transform.position, pos) < 0.495f * gc.worldScale)
            {
                return floorTile;
            }
        }
        return null;
    }

    /// <summary>
    /// Heroes get the first enemy here and enemies get the first hero; any other attacker type gets
    /// null.
    /// </summary>
    public ModelPiece GetOpponentOnThisTile(ModelPiece attacker)
    {
        if (attacker.modelPieceType == ModelPieceType.hero)
        {
            foreach (ModelPiece modelPiece in occupyingModelPieces)
            {
                if (modelPiece.modelPieceType == ModelPieceType.enemy)
                {
                    return modelPiece;
                }
            }
        }
        if (attacker.modelPieceType == ModelPieceType.enemy)
        {
            foreach (ModelPiece modelPiece in occupyingModelPieces)
            {
                if (modelPiece.modelPieceType == ModelPieceType.hero)
                {
                    return modelPiece;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same as GetOpponentOnThisTile, except that a hero may also target furniture that has at
    /// least one combat die.
    /// </summary>
    public ModelPiece GetDefenderOnThisTile(ModelPiece attacker)
    {
        if (attacker.modelPieceType == ModelPieceType.hero)
        {
            foreach (ModelPiece modelPiece in occupyingModelPieces)
            {
                if (modelPiece.modelPieceType == ModelPieceType.enemy || (modelPiece.modelPieceType == ModelPieceType.furniture && modelPiece.combatDice > 0))
                {
                    return modelPiece;
                }
            }
        }
        if (attacker.modelPieceType == ModelPieceType.enemy)
        {
            foreach (ModelPiece modelPiece in occupyingModelPieces)
            {
                if (modelPiece.modelPieceType == ModelPieceType.hero)
                {
                    return modelPiece;
                }
            }
        }
        return null;
    }

    public Hero GetHeroOnThisTile()
    {
        foreach (ModelPiece modelPiece in occupyingModelPieces)
        {
            if (modelPiece.modelPieceType == ModelPieceType.hero)
            {
                return (Hero)modelPiece;
            }
        }
        return null;
    }

    /// <summary>
    /// Tokens, furniture and other non-hero, non-enemy pieces do not count, and an empty tile
    /// returns true.
    /// </summary>
    public bool HasNoHeroOrEnemy()
    {
        foreach (ModelPiece modelPiece in occupyingModelPieces)
        {
            if (modelPiece.modelPieceType == ModelPieceType.hero || modelPiece.modelPieceType == ModelPieceType.enemy)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when any piece other than a token stands here; an empty tile returns false.
    /// </summary>
    public bool IsOccupiedByNonToken()
    {
        foreach (ModelPiece modelPiece in occupyingModelPieces)
        {
            if (modelPiece.modelPieceType != ModelPieceType.token)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares exact runtime types, so a subclass of the requested type does not match.
    /// </summary>
    public ModelPiece GetModelOfTypeOnThisTile(System.Type classType)
    {
        foreach (ModelPiece modelPiece in occupyingModelPieces)
        {
            if (modelPiece.GetType() == classType)
            {
                return modelPiece;
            }
        }
        return null;
    }
}
