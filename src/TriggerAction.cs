/*
 * Runs one configured action when a matching event fires. Each Trigger method proceeds only if
 * triggerActionType matches its own event, so a component reacts to just one of Remove, Create or
 * Hurt. DoAction then branches on actionType to reveal rooms and open their doors, activate
 * objects, use an item, remove pieces, change the map objective, show a tutorial card, load
 * heroes' starting kit or declare a win.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerAction : MonoBehaviour {

	public TriggerActionType triggerActionType;
	public actionType actionType;
	public GameObject actionTarget;
	public GameObject[] actionTargets;
	public ItemType itemType;
	GameControl gc;
	public string objectiveText;
	public TutorialCard tutorialCard;

	// Use this for initialization
	void Start () {
		gc = FindObjectOfType<GameControl>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void TriggerRemoveAction()
	{
		if(triggerActionType == TriggerActionType.Remove)
		{
			DoAction();
		}
	}
	public void TriggerCreateAction()
	{
		if(triggerActionType == TriggerActionType.Create)
		{
			DoAction();
		}
	}
	public void TriggerHurtAction()
	{
		if(triggerActionType == TriggerActionType.Hurt)
		{
			DoAction();
		}
	}

	void DoAction()
	{
		// A spawned piece's Create trigger can run before Start.
		if(!gc){gc = FindObjectOfType<GameControl>();}
		if(actionType == actionType.RevealRoom)
		{
			// actionTarget is always taken first, so it must be set for this branch and for Create
			// and Remove. actionTargets adds more.
			List<Room> roomsToReveal = new List<Room>();
			roomsToReveal.Add(actionTarget.GetComponent<Room>());
			foreach(GameObject go in actionTargets)
			{
				roomsToReveal.Add(go.GetComponent<Room>());
			}
			foreach(Room room in roomsToReveal)
			{
				room.RevealRoom();
			}

			// Doors are gathered from pieces on the revealed rooms' tiles after every room is
			// revealed. Hidden doors have their walls replaced before they open.
			List<AutoOpeningDoor> doorsToOpen = new List<AutoOpeningDoor>();
			foreach(Room room in roomsToReveal)
			{
				foreach(FloorTile ft in room.GetTilesInRoom())
				{
					foreach(ModelPiece mp in ft.occupyingModelPieces)
					{
						if(mp.GetComponent<AutoOpeningDoor>())
						{
							doorsToOpen.Add(mp.GetComponent<AutoOpeningDoor>());
						}
					}
				}
			}

			foreach(AutoOpeningDoor door in doorsToOpen)
			{
				if(door != null)
				{
					if(door.hidden)
					{
						door.RevealAndReplaceWalls();
					}
					door.OpenAndRevealRoom();
				}
			}
		}
		else if(actionType == actionType.Create)
		{
			actionTarget.SetActive(true);
			foreach(GameObject go in actionTargets)
			{
				go.SetActive(true);
			}
		}
		else if(actionType == actionType.UseItem)
		{
			// Only the selected model's item of itemType is used, and nothing happens if it has
			// none.
			Item item = gc.selectedModelPiece.GetItemOfType(itemType);
			if(item)
			{
				item.UseItem();
			}
		}
		else if(actionType == actionType.Remove)
		{
			actionTarget.GetComponent<ModelPiece>().RemovePiece();
			foreach(GameObject go in actionTargets)
			{
				go.GetComponent<ModelPiece>().RemovePiece();
			}
		}
		else if(actionType == actionType.ChangeObjective)
		{
			gc.currentMap.mapObjectivePrompt = objectiveText;
		}
		else if(actionType == actionType.TutorialCard)
		{
			gc.tutorialMenu.ShowMenu(tutorialCard);
		}
		else if(actionType == actionType.CollectStartingItemsAndSpells)
		{
			foreach(var hero in gc.heroes)
			{
				hero.LoadStartingItems();
				hero.LoadStartingSpells();
			}
		}
		else if(actionType == actionType.AllHerosInSameRoomWin)
		{
			// A win needs every hero's first tile to be in the same room as this object's piece,
			// and any hero elsewhere blocks it. This object must carry a ModelPiece.
			bool herosIsNotTogether=false;
			foreach(var hero in gc.heroes)
			{
				if(hero.currentTiles[0].GetRoom() != GetComponent<ModelPiece>().currentTiles[0].GetRoom())
				{
					herosIsNotTogether = true;
				}
			}

			if(!herosIsNotTogether)
			{
				gc.PlayerWinsGame();
			}
		}
	}
}
