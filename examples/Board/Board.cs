// The host's part of the game: the example board, built in code as a scene would hold it, since the
// engine's scenes are not part of this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Board
{
    /// <summary>
    /// Builds the example board in a new scene: a revealed hall of 3x3 tiles with a hero, a goblin
    /// beside him, a hidden trap, an altar and a trigger point, and a hidden vault behind a hidden
    /// door. Prefabs stay under the inactive "Prefabs" object, out of play.
    /// </summary>
    public static GameControl Build()
    {
        // Builds on a new scene, so what follows belongs to it.
        PlayerLoop.NewScene();
        // Every prefab is parented under this object, and turning it off keeps them all inactive.
        // Board.Find and Program's Click skip any object whose root is named "Prefabs", so prefabs
        // never answer a typed command.
        Transform prefabs = Make("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        GameControl gc = Add<GameControl>(Make("GameControl"));
        // GameControl.PlayClip fetches the AudioSource with GetComponent on its own object, so the
        // source must sit on the GameControl object and not elsewhere.
        Add<AudioSource>(gc.gameObject);
        // GameControl.IsPointerOverUIObject reads EventSystem.current, so the scene needs an
        // EventSystem.
        Add<EventSystem>(Make("EventSystem"));
        Add<FPSDisplay>(Make("FPSDisplay"));
        // The four highlight prefabs are bare objects with no components.
        gc.movementHighlightPrefab = Make("MovementHighlight", prefabs);
        gc.attackHighlightPrefab = Make("AttackHighlight", prefabs);
        gc.pathHighlightPrefab = Make("PathHighlight", prefabs);
        gc.castingHighlightPrefab = Make("CastingHighlight", prefabs);
        // GameControl.Fight instantiates dicePrefab and calls GetComponent<DiceControl> on the
        // copy, so the prefab must carry a DiceControl.
        gc.dicePrefab = Add<DiceControl>(Make("Dice", prefabs)).gameObject;

        // The camera looks down on the board over a ground collider.
        Transform menuView = Make("MenuView", null, 0, 12, -8).transform;
        // This is a tilted view at height 12, 8 units south of the board, handed to CameraControl
        // as menuView.
        menuView.rotation = Quaternion.Euler(60, 0, 0);
        GameObject cameraObject = Make("MainCamera", null, 0, 10, 0);
        // Pitched 90 degrees at height 10, the camera looks straight down on the tiles, which lie
        // at y 0.
        cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);
        Add<Camera>(cameraObject).orthographicSize = 4;
        CameraControl cameraControl = Add<CameraControl>(cameraObject);
        cameraControl.gc = gc;
        // These offsets repeat the camera's own starting height and pitch.
        cameraControl.positionOffset = new Vector3(0, 10, 0);
        cameraControl.angleOffset = new Vector3(90, 0, 0);
        cameraControl.menuView = menuView;
        BoxCollider ground = Add<BoxCollider>(Make("Ground"));
        ground.size = new Vector3(40, 0.1f, 40);
        // The box is 0.1 high and centred at -0.05, so its top face is at y 0, level with the
        // tiles: -0.05 + 0.1 / 2 = 0.
        ground.center = new Vector3(0, -0.05f, 0);

        // Cards and panels.
        CardPanel card = Add<CardPanel>(Make("Card", prefabs));
        ((RectTransform)card.transform).sizeDelta = new Vector2(100, 140);
        // CardMenu copies this card prefab, whose name text and image are reached through these
        // fields.
        card.cardNameText = Label("Name", card.transform);
        card.cardImage = Picture("Image", card.transform);
        FeatPanel featPanel = Add<FeatPanel>(Make("FeatPanel", prefabs));
        ((RectTransform)featPanel.transform).sizeDelta = new Vector2(200, 300);
        featPanel.itemNameText = Label("Name", featPanel.transform);
        featPanel.itemImage = Picture("Image", featPanel.transform);
        featPanel.itemDescriptionText = Label("Description", featPanel.transform);
        // Button gives only an object with a child "Text" label. No UI button component is added.
        featPanel.useItemButton = Button("UseButton", featPanel.transform, "Use");
        ItemPanel itemPanel = Add<ItemPanel>(Make("ItemPanel", prefabs));
        itemPanel.itemNameText = Label("Name", itemPanel.transform);
        itemPanel.itemImage = Picture("Image", itemPanel.transform);
        itemPanel.itemDescriptionText = Label("Description", itemPanel.transform);
        SpellPanel spellPanel = Add<SpellPanel>(Make("SpellPanel", prefabs));
        Transform panel = spellPanel.transform;
        spellPanel.nameText = Label("Name", panel);
        spellPanel.rangeText = Label("Range", panel);
        spellPanel.magicSchoolText = Label("MagicSchool", panel);
        spellPanel.descriptionText = Label("Description", panel);
        spellPanel.lOSText = Label("LineOfSight", panel);
        spellPanel.frontArcText = Label("FrontArc", panel);
        spellPanel.LOSImageOn = Picture("LineOfSightOn", panel);
        spellPanel.LOSImageOff = Picture("LineOfSightOff", panel);
        spellPanel.MagicSchoolImage = Picture("MagicSchoolImage", panel);
        spellPanel.castSpellButton = Button("CastSpellButton", panel, "Cast Spell");
        spellPanel.castAttackSpellUsingPowerCrystalButton = Button("CastUsingCrystalButton", panel, "");
        spellPanel.reduceCoolDownButton = Button("ReduceCooldownButton", panel, "");

        // Menus on the screen-wide canvas, hidden until shown.
        Transform canvas = Make("Canvas", null, Screen.width / 2, Screen.height / 2).transform;
        // Each menu is a screen-sized child of the canvas with a CanvasGroup, and it starts
        // inactive. Program's Seen reports each direct child of the canvas as shown or hidden, so
        // a menu prints as hidden until something activates it.
        T Menu<T>(string name) where T : Component, new()
        {
            GameObject menu = Make(name, canvas);
            ((RectTransform)menu.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            Add<CanvasGroup>(menu);
            // The object is deactivated before the menu component is added.
            menu.SetActive(false);
            return Add<T>(menu);
        }
        CardMenu cardMenu = Menu<CardMenu>("CardMenu");
        cardMenu.gc = gc;
        cardMenu.cardPrefab = card.gameObject;
        cardMenu.featPanelPrefab = featPanel.gameObject;
        cardMenu.spellPanelPrefab = spellPanel.gameObject;
        cardMenu.itemPanelPrefab = itemPanel.gameObject;
        // The offsets are local to the full-screen menu. The selected card sits 100 above its
        // centre, and the deck starts 500 left and 450 below it.
        cardMenu.selectedCardHolder = Make("SelectedCard", cardMenu.transform, 0, 100).transform;
        cardMenu.cardDeck = Make("CardDeck", cardMenu.transform, -500, -450).transform;
        ((RectTransform)cardMenu.cardDeck).sizeDelta = new Vector2(1000, 150);
        // The highlight effect is a child of the deck, so it moves with the deck.
        cardMenu.highlightCardEffect = Make("HighlightCard", cardMenu.cardDeck).transform;

        FeatsMenu featsMenu = Menu<FeatsMenu>("FeatsMenu");
        featsMenu.gc = gc;
        featsMenu.featPanelPrefab = featPanel.gameObject;
        featsMenu.contentRect = (RectTransform)Make("Content", featsMenu.transform).transform;

        EffectsMenu effectsMenu = Menu<EffectsMenu>("EffectsMenu");
        effectsMenu.gc = gc;
        effectsMenu.textField = Label("Effects", effectsMenu.transform);

        // The chained assignment stores the menu both in GameControl and in the local variable,
        // which the rest of the setup uses.
        TreasureMenu treasureMenu = gc.treasureMenu = Menu<TreasureMenu>("TreasureMenu");
        treasureMenu.gc = gc;
        treasureMenu.cardName = Label("Name", treasureMenu.transform);
        treasureMenu.cardImage = Picture("Image", treasureMenu.transform);
        treasureMenu.cardDescription = Label("Description", treasureMenu.transform);

        TutorialMenu tutorialMenu = gc.tutorialMenu = Menu<TutorialMenu>("TutorialMenu");
        tutorialMenu.gc = gc;
        tutorialMenu.cardName = Label("Name", tutorialMenu.transform);
        tutorialMenu.cardImage = Picture("Image", tutorialMenu.transform);
        tutorialMenu.cardDescription = Label("Description", tutorialMenu.transform);
        // Each page is a pair of name and description, and the order matters. The trap trigger
        // below uses the third card and the ambush trigger the second.
        string[][] pages =
        {
            new[] { "Welcome", "Select your hero, then open the cards to see his feats, spells and items." },
            new[] { "Ambush", "Monsters that step onto a trigger point set off what waits there." },
            new[] { "Traps", "A revealed trap next to your hero can be disarmed." },
        };
        // One TutorialCard is made per page, named after its page plus "Card", for example
        // "AmbushCard". ToArray keeps the page order, so the array index equals the page index.
        tutorialMenu.cards = pages.Select(page =>
        {
            TutorialCard tutorialCard = Add<TutorialCard>(Make(page[0] + "Card", tutorialMenu.transform));
            tutorialCard.cardName = page[0];
            tutorialCard.cardDescription = page[1];
            return tutorialCard;
        }).ToArray();

        // The win menu keeps a title label for its own text. The lose menu's title is fixed here
        // instead.
        gc.endGameWinMenu = Menu<EndGameWinMenu>("EndGameWinMenu");
        gc.endGameWinMenu.gc = gc;
        gc.endGameWinMenu.titleText = Label("Title", gc.endGameWinMenu.transform);
        gc.endGameLoseMenu = Menu<EndGameLoseMenu>("EndGameLoseMenu");
        Label("Title", gc.endGameLoseMenu.transform).text = "Our Heroes have fallen.";

        gc.defeatedInfo = Add<DefeatedInfo>(Make("DefeatedInfo", canvas));
        gc.defeatedInfo.vsImage = Picture("VsImage", gc.defeatedInfo.transform).gameObject;
        gc.defeatedInfo.destroyedImage = Picture("DestroyedImage", gc.defeatedInfo.transform).gameObject;
        gc.defeatedInfo.bonedImage = Picture("BonedImage", gc.defeatedInfo.transform).gameObject;
        gc.defeatedInfo.crippledImage = Picture("CrippledImage", gc.defeatedInfo.transform).gameObject;
        // HideAll runs after all four images exist, so none of them shows before the first fight.
        // GameControl.Fight calls ShowFight and later HideAll again.
        gc.defeatedInfo.HideAll();

        gc.overlayMenu = Add<OverlayMenu>(Make("OverlayMenu", canvas));
        gc.overlayMenu.gc = gc;
        gc.overlayMenu.promptText = Label("Prompt", gc.overlayMenu.transform);
        gc.overlayMenu.gameLogText = Label("GameLog", gc.overlayMenu.transform);
        gc.overlayMenu.objectiveText = Label("Objective", gc.overlayMenu.transform);
        gc.infoPanel = Add<InfoPanel>(Make("InfoPanel", canvas));
        // The info panel shows only the defending model's name and info text.
        gc.infoPanel.defendingModelInfo = Add<ModelInfo>(Make("DefendingModelInfo", gc.infoPanel.transform));
        gc.infoPanel.defendingModelInfo.modelNameText = Label("Name", gc.infoPanel.defendingModelInfo.transform);
        gc.infoPanel.defendingModelInfo.modelInfoText = Label("Info", gc.infoPanel.defendingModelInfo.transform);

        // The map: the hall at x -1..1 and the hidden vault east of it at x 2..4, z -1..1.
        MapControl map = gc.currentMap = Add<MapControl>(Make("Map"));
        map.goldReward = 100;
        map.mapObjectivePrompt = "Break the altar while all heroes stand in the hall.";
        // The wall prefab is stored on the map, but no walls are placed on the tiles built here.
        map.wallDefault = Add<Wall>(Make("Wall", prefabs)).gameObject;
        Room hall = Add<Room>(Make("Hall", map.transform));
        Room vault = Add<Room>(Make("Vault", map.transform));
        // The vault starts inactive, and its tiles with it. The goblin's Remove trigger names the
        // vault as the RevealRoom target.
        vault.gameObject.SetActive(false);
        var tiles = new Dictionary<(int, int), FloorTile>();
        // The loop covers x -1..4 and z -1..1, which makes 6 × 3 = 18 tiles. For example, (1, 0)
        // has x < 2 and goes to the hall, while (2, 0) goes to the vault, giving nine tiles in
        // each room.
        for (int x = -1; x <= 4; x++)
        {
            for (int z = -1; z <= 1; z++)
            {
                Room room = x < 2 ? hall : vault;
                // Both rooms sit at the origin, so a tile's local position equals its world
                // position, for example Tile-1_0 at (-1, 0, 0). The dictionary lets pieces below
                // be placed by (x, z).
                FloorTile floorTile = tiles[(x, z)] = Add<FloorTile>(Make("Tile" + x + "_" + z, room.transform, x, 0, z));
                floorTile.room = room;
            }
        }

        Item Item(string name, ItemType itemType, string description, Transform parent)
        {
            // The item's object name and its itemName are the same string.
            Item item = Add<Item>(Make(name, parent));
            item.itemName = name;
            item.itemType = itemType;
            item.description = description;
            return item;
        }
        // A major spell gets range 6, needs line of sight and is Fire. A minor spell gets range 1
        // and no sight line, and is Water. So Fireball, which is major, reaches 6 tiles, and Heal
        // reaches only 1.
        Spell Spell(string name, bool major, int cooldown, Transform parent)
        {
            Spell spell = Add<Spell>(Make(name, parent));
            spell.spellName = name;
            spell.majorSpell = major;
            spell.cooldown = cooldown;
            spell.spellRange = major ? 6 : 1;
            spell.lineOfSightRequired = major;
            spell.magicSchool = major ? "Fire" : "Water";
            spell.spellDescription = major ? "A ball of fire strikes one enemy in sight." : "Heals one wound of a hero next to the caster.";
            return spell;
        }

        // The hero stands in the hall's centre at (0, 0).
        Hero hero = Piece<Hero>("Hero", ModelPieceType.hero, hall.transform, tiles[(0, 0)]);
        hero.combatDice = 3;
        hero.maxWounds = 4;
        // GameControl.ProcessCombatEffect removes a destroyed hero from this list and shows the
        // lose menu once the list is empty, so every hero must be added here.
        gc.heroes.Add(hero);
        // All feats share this one effect object.
        GameObject searchEffect = Make("SearchEffect", prefabs);
        // This makes one Feat per FeatType value, seven in all, each a child of the hero and
        // listed in his feats.
        foreach (FeatType featType in Enum.GetValues(typeof(FeatType)))
        {
            Feat feat = Add<Feat>(Make(featType.ToString(), hero.transform));
            feat.featName = featType.ToString();
            feat.featType = featType;
            feat.featDescription = "The hero performs " + featType + ".\\nOnce per game.";
            feat.effectPrefab2 = searchEffect;
            hero.feats.Add(feat);
        }
        hero.spellList.Add(Spell("Fireball", true, 2, hero.transform));
        hero.spellList.Add(Spell("Heal", false, 1, hero.transform));
        // The crystals have powers 1 and 3, with none of power 2. ReduceCoolDownOnSpell spends the
        // power-1 crystal first, and CastAttackSpellUsingPowerCrystal spends the power-3 one
        // first.
        hero.currentItems.Add(Item("EnergyCrystal1", ItemType.EnergyCrystalPower1, "A crystal of power 1.", hero.transform));
        hero.currentItems.Add(Item("EnergyCrystal3", ItemType.EnergyCrystalPower3, "A crystal of power 3.", hero.transform));
        hero.currentItems.Add(Item("Potion", ItemType.None, "Drink to feel better.", hero.transform));
        // Starting items and spells are kept as prefab objects under Prefabs rather than on the
        // hero.
        hero.startingItems = new[] { Item("Rope", ItemType.None, "Twenty feet of rope.", prefabs).gameObject };
        hero.startingSpells = new[] { Spell("Frostbolt", true, 1, prefabs).gameObject };

        // The goblin stands at (0, 1), north of and next to the hero.
        EnemyMinion goblin = Piece<EnemyMinion>("Goblin", ModelPieceType.enemy, hall.transform, tiles[(0, 1)]);
        goblin.combatDice = 2;
        goblin.maxWounds = 1;
        // A piece may carry several TriggerActions. Removing the goblin reveals the vault, and
        // hurting it changes the objective text.
        Trigger(goblin, TriggerActionType.Remove, actionType.RevealRoom).actionTarget = vault.gameObject;
        Trigger(goblin, TriggerActionType.Hurt, actionType.ChangeObjective).objectiveText = "The goblin bleeds. Finish it!";
        // The hidden trap lies at (-1, 0), west of the hero. Removing it shows the "Traps"
        // tutorial card.
        Trap trap = Piece<Trap>("Trap", ModelPieceType.token, hall.transform, tiles[(-1, 0)]);
        trap.hidden = true;
        Trigger(trap, TriggerActionType.Remove, actionType.TutorialCard).tutorialCard = tutorialMenu.cards[2];
        // The altar at (0, -1) has one wound. Its Remove trigger is the win condition that the
        // map's objective prompt describes.
        ModelPiece altar = Piece<ModelPiece>("Altar", ModelPieceType.furniture, hall.transform, tiles[(0, -1)]);
        altar.combatDice = 1;
        altar.maxWounds = 1;
        Trigger(altar, TriggerActionType.Remove, actionType.AllHerosInSameRoomWin);
        // The ambush point at (1, 0) shows the "Ambush" tutorial card when removed.
        TriggerPoint ambush = Piece<TriggerPoint>("Ambush", ModelPieceType.token, hall.transform, tiles[(1, 0)]);
        Trigger(ambush, TriggerActionType.Remove, actionType.TutorialCard).tutorialCard = tutorialMenu.cards[1];
        // The door gets two tiles, (1, 1) in the hall and (2, 1) in the vault. Piece moves it onto
        // each tile in turn, so it ends at (2, 0, 1), the last one. OpenAndRevealRoom reveals the
        // room of each tile.
        AutoOpeningDoor door = Piece<AutoOpeningDoor>("Door", ModelPieceType.furniture, hall.transform, tiles[(1, 1)], tiles[(2, 1)]);
        door.hidden = true;

        // The wandering monster and the trap prefab are built under Prefabs with no tiles, so
        // their currentTiles stay empty and they sit at the origin of Prefabs.
        EnemyMinion monster = Piece<EnemyMinion>("WanderingMonster", ModelPieceType.enemy, prefabs);
        monster.combatDice = 2;
        monster.maxWounds = 1;
        Trigger(monster, TriggerActionType.Create, actionType.ChangeObjective).objectiveText = "A wandering monster roams the hall.";
        map.wanderingMonster = monster.gameObject;
        map.trapPrefab = Piece<Trap>("TrapPrefab", ModelPieceType.token, prefabs).gameObject;

        // One treasure card of each type.
        Transform treasureCards = Make("TreasureCards", treasureMenu.transform).transform;
        Treasure Treasure(TreasureType treasureType, string name, string description)
        {
            // Spaces are dropped from the object name, so "Gold Coins" becomes "GoldCoinsCard".
            Treasure treasure = Add<Treasure>(Make(name.Replace(" ", "") + "Card", treasureCards));
            treasure.treasureType = treasureType;
            treasure.treasureName = name;
            treasure.treasureDescription = description;
            return treasure;
        }
        // There are five cards, one per TreasureType value in declaration order. This fixes the
        // indices that the next two lines use.
        treasureMenu.treasureCards = new[]
        {
            Treasure(TreasureType.Gold, "Gold Coins", "A purse of 25 gold."),
            Treasure(TreasureType.Item, "Golden Idol", "An idol of gold."),
            Treasure(TreasureType.WanderingMonster, "Wandering Monster", "A monster attacks!"),
            Treasure(TreasureType.Trap, "Trap", "The chest was trapped!"),
            Treasure(TreasureType.Nothing, "nothing", "The room is empty."),
        };
        // The gold amount matches the card's description, and the idol item is a prefab under
        // Prefabs.
        treasureMenu.treasureCards[0].gold = 25;
        treasureMenu.treasureCards[1].item = Item("GoldenIdol", ItemType.None, "Worth a fortune.", prefabs).gameObject;
        return gc;
    }

    /// <summary>The first scene object of that name, active or not; prefabs are not in the scene.</summary>
    public static GameObject Find(string name)
    {
        // FindObjectsOfType(true) includes inactive objects, so hidden menus and the vault's tiles
        // are found. The result is null when nothing matches. When several objects share a name,
        // for example the many "Name" labels, the one returned depends on FindObjectsOfType's
        // order.
        return Object.FindObjectsOfType<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.transform.root.name != "Prefabs");
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        // SetParent with false keeps local values. With a null parent the object stays at the
        // scene root, and x, y, z are then set relative to the parent.
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>Adds a component with its lists, arrays and strings empty, as a loaded scene holds them.</summary>
    static T Add<T>(GameObject gameObject) where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        // This uses reflection over the component type's public fields. Only fields still null
        // after AddComponent are touched, so initialised fields such as GameControl's heroes list
        // are kept.
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.GetValue(component) == null))
        {
            Type type = field.FieldType;
            // A string becomes "", an array becomes a zero-length array of its element type, and a
            // List<> becomes a new empty list. Any other null field, such as a gc reference, stays
            // null for the caller to set.
            if (type == typeof(string)) field.SetValue(component, "");
            else if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(type));
        }
        return component;
    }

    static Text Label(string name, Transform parent) => Add<Text>(Make(name, parent));

    /// <summary>
    /// This gives a plain object named after the button, with a child "Text" label holding the
    /// caption. The crystal and cooldown buttons get an empty caption.
    /// </summary>
    static GameObject Button(string name, Transform parent, string text)
    {
        GameObject button = Make(name, parent);
        Label("Text", button.transform).text = text;
        return button;
    }

    static Image Picture(string name, Transform parent) => Add<Image>(Make(name, parent));

    /// <summary>A piece standing on its tiles, the tiles listing it.</summary>
    static T Piece<T>(string name, ModelPieceType modelPieceType, Transform parent, params FloorTile[] tiles) where T : ModelPiece, new()
    {
        T piece = Add<T>(Make(name, parent));
        piece.modelName = name;
        piece.modelPieceType = modelPieceType;
        // With no tiles the piece keeps its position at its parent's origin. With several tiles it
        // lists all of them, and each tile lists the piece back.
        foreach (FloorTile floorTile in tiles)
        {
            piece.currentTiles.Add(floorTile);
            floorTile.occupyingModelPieces.Add(piece);
            piece.transform.position = floorTile.transform.position;
        }
        return piece;
    }

    static TriggerAction Trigger(ModelPiece piece, TriggerActionType triggerActionType, actionType actionType)
    {
        // The TriggerAction goes on the piece's own object and is returned, so the caller can set
        // the target field that its action type uses.
        TriggerAction triggerAction = Add<TriggerAction>(piece.gameObject);
        triggerAction.triggerActionType = triggerActionType;
        triggerAction.actionType = actionType;
        return triggerAction;
    }
}
