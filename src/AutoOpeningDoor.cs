using UnityEngine;

/// <summary>
/// A door whose currentTiles are the tiles on both of its sides.
/// </summary>
public class AutoOpeningDoor : ModelPiece
{
    public bool hidden;

    /// <summary>
    /// The door shows itself, and the walls between its tiles go: a wall of one of its tiles that
    /// stands on another of them.
    /// </summary>
    public void RevealAndReplaceWalls()
    {
        hidden = false;
        foreach (FloorTile floorTile in currentTiles)
        {
            foreach (Wall wall in floorTile.walls.ToArray())
            {
                foreach (FloorTile otherTile in currentTiles)
                {
                    if (otherTile != floorTile && Vector3.Distance(wall.transform.position, otherTile.transform.position) < 0.1f * gc.worldScale)
                    {
                        floorTile.walls.Remove(wall);
                        Destroy(wall.gameObject);
                    }
                }
            }
        }
    }

    public void OpenAndRevealRoom()
    {
        foreach (FloorTile floorTile in currentTiles)
        {
            floorTile.GetRoom().RevealRoom();
        }
        RemovePiece();
    }
}
