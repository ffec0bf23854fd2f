/// <summary>
/// Named values shared by the game: play state and stage, feats, wound results, piece kinds,
/// treasure draws, triggers and their actions, and item kinds.
/// </summary>
public enum GameState { Playing, Menu }

public enum GameStage { WaitingOrder, HeroSelectedAndMoving }

public enum FeatType { AlteredFate, WhirlWind, HailOfArrows, Focus, SearchForTrapsAndDoors, SearchForTreasure, DisarmTraps }

/// <summary>
/// GameControl removes a Destroyed piece and logs any result but None.
/// </summary>
public enum WoundEffects { None, Boned, Crippled, Destroyed }

public enum ModelPieceType { hero, enemy, furniture, token }

public enum TreasureType { Gold, Item, WanderingMonster, Trap, Nothing }

public enum TriggerActionType { Remove, Create, Hurt }

public enum actionType { RevealRoom, Create, UseItem, Remove, ChangeObjective, TutorialCard, CollectStartingItemsAndSpells, AllHerosInSameRoomWin }

public enum ItemType { None, EnergyCrystalPower1, EnergyCrystalPower2, EnergyCrystalPower3 }
