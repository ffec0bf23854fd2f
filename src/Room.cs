using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds its floor tiles as children. A hidden room is an inactive object.
/// </summary>
public class Room : MonoBehaviour
{
    public List<FloorTile> tilesInRoom = new List<FloorTile>();
    public bool searchedForDoorsAndTraps;
    public bool searchedForTreasure;

    public List<FloorTile> GetTilesInRoom()
    {
        if (tilesInRoom.Count == 0)
        {
            tilesInRoom.AddRange(GetComponentsInChildren<FloorTile>());
        }
        return tilesInRoom;
    }

    public void RevealRoom()
    {
        gameObject.SetActive(true);
    }
}
