/*
 * Applies a drawn treasure card to a hero. It records the card in the hero's found list and plays
 * the found sound. It then branches on the card type to spawn a wandering monster, grant gold, add
 * an item, spring a trap or show a message. Monsters and traps are instantiated from the current
 * map's prefabs under the hero's parent transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class Treasure : MonoBehaviour 
{
	public TreasureType treasureType;
	public GameObject item;
	public int gold;
	public string treasureName;
	public string treasureDescription;
	public Sprite sprite;
	GameControl gc;

	public AudioClip audioTreasureFound;

	// Use this for initialization
	void Start () 
	{
		gc = FindObjectOfType<GameControl>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void GiveTreasureToHero(Hero hero)
	{
		// This can run before Start, so GameControl is looked up here when still unset.
		if(!gc){gc = FindObjectOfType<GameControl>();}
		hero.treasureFound.Add(this);

		gc.PlayClip(audioTreasureFound);

		if(treasureType == TreasureType.WanderingMonster)
		{
			bool spawnedMinion = false;
			// A monster first goes on the first free tile next to the hero. It turns to face the
			// hero, and a fight starts at once.
			foreach(FloorTile ft in hero.GetTilesAdjacentNormal())
			{
				if(ft.HasNoHeroOrEnemy())
				{
					GameObject mm = Instantiate(gc.currentMap.wanderingMonster, hero.transform.parent);
					mm.transform.position = ft.transform.position;
					mm.transform.rotation = Quaternion.LookRotation(hero.transform.position - mm.transform.position, Vector3.up);
					EnemyMinion em = mm.GetComponent<EnemyMinion>();
					em.SpawnModelSetup();
					gc.overlayMenu.AddGameLogText(hero.modelName +" attacked by wandering monster: " + em.modelName + ".");
					gc.EnemyFightInitated(em, hero);

					spawnedMinion = true;
					break;
				}
			}
			// Failing that, it takes the first free tile in the hero's room and keeps that tile's
			// rotation. It is only announced, with no fight started. If the room has no free tile
			// either, no monster appears.
			if(!spawnedMinion)
			{
				foreach(FloorTile ft in hero.currentTiles[0].GetRoom().GetTilesInRoom())
				{
					if(ft.HasNoHeroOrEnemy())
					{
						GameObject mm = Instantiate(gc.currentMap.wanderingMonster, hero.transform.parent);
						mm.transform.position = ft.transform.position;
						mm.transform.rotation = ft.transform.rotation;
						EnemyMinion em = mm.GetComponent<EnemyMinion>();
						em.SpawnModelSetup();
						gc.overlayMenu.DrawPrompt(hero.modelName + " encountered a wandering monster: " + em.modelName +".");
						gc.overlayMenu.AddGameLogText(hero.modelName + " encountered a wandering monster: " + em.modelName +".");
						spawnedMinion = true;
						break;
					}
				}
			}
		}
		else if(treasureType == TreasureType.Gold)
		{
			gc.overlayMenu.DrawPrompt(hero.modelName + " found treasure worth " + gold + " gold.");
			gc.overlayMenu.AddGameLogText(hero.modelName + " found treasure worth " + gold + " gold.");
			hero.ChangeGoldCount(gold);
			gc.infoPanel.defendingModelInfo.DrawModelInfo(hero);
		}
		else if(treasureType == TreasureType.Item)
		{
			gc.overlayMenu.DrawPrompt(hero.modelName + " found a " + treasureName + ".");
			// The prompt shows even without an item prefab, but then nothing is added to the
			// inventory.
			if(item)
			{
				hero.AddItemToInventory(item);
				gc.infoPanel.defendingModelInfo.DrawModelInfo(hero);
			}
		}
		else if(treasureType == TreasureType.Trap)
		{
			GameObject tp = Instantiate(gc.currentMap.trapPrefab, hero.transform.parent);
			// The trap is placed on the hero's first occupied tile and sprung on that hero
			// straight away.
			tp.transform.position = hero.currentTiles[0].transform.position;
			Trap trap = tp.GetComponent<Trap>();
			trap.SpawnModelSetup();
			trap.TrapHero(hero);
		}
		else if(treasureType == TreasureType.Nothing)
		{
			gc.overlayMenu.DrawPrompt(hero.modelName + " found " + treasureName + ".");
		}
	}
}
