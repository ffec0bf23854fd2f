using UnityEngine;

/// <summary>
/// The map: its rooms and their floor tiles are its children.
/// </summary>
public class MapControl : MonoBehaviour
{
    public int goldReward;
    public GameObject wallDefault;
    public GameObject wanderingMonster;
    public GameObject trapPrefab;
    public string mapObjectivePrompt;

    public FloorTile[] GetAllFloorTiles()
    {
        return GetComponentsInChildren<FloorTile>();
    }
}
