/*
 * Tests the example game by building a fresh board for each test, running one frame and then
 * driving play through command strings or direct calls while frames advance at a fixed 1/60 s. The
 * `gc`, `hero` and `goblin` fields hold the board's game control and the two pieces most tests act
 * on. Camera control, card and effect menus, dice fights, wounds, feats, spells, treasure,
 * triggers, walls and highlights are each checked against the board's layout. Because all tests
 * act on one global scene, one camera and one random generator, the assembly attribute below turns
 * off parallel runs.
 */
using System.Linq;
using UI.Pagination;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example board from the start, as the program joins it.</summary>
public class GameTests
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the board exists before the first
    /// frame and the lookups; xUnit makes a new instance per test, so each test starts on a new
    /// board.
    /// </summary>
    readonly GameControl gc = Board.Build();
    readonly Hero hero;
    readonly EnemyMinion goblin;

    public GameTests()
    {
        // One frame runs before the lookups, so each test begins after the board's first update
        // rather than straight after it is built.
        Frames(1);
        hero = Find<Hero>("Hero");
        goblin = Find<EnemyMinion>("Goblin");
    }

    /// <summary>
    /// Finds a scene object by name through `Board.Find` and returns its component of type T.
    /// </summary>
    static T Find<T>(string name) => Board.Find(name).GetComponent<T>();

    static void Frames(int count)
    {
        // Each frame takes 1/60 s, so 60 frames are one second of game time; the fade and
        // frame-rate tests count on this.
        for (int i = 0; i < count; i++) PlayerLoop.RunFrame(1 / 60f);
    }

    /// <summary>
    /// The forms used are "drag x1 y1 x2 y2", "pinch a b", "Type Method [arg]", "Type#n Method" and
    /// "wait n"; in "CardPanel#8" the number is 1-based, because it matches `cardPanelsInDeck[7]`.
    /// </summary>
    static void Play(string line) => Program.Command(line);

    /// <summary>
    /// Tile names join both coordinates, so Tile(0, -1) looks up "Tile0_-1".
    /// </summary>
    FloorTile Tile(int x, int z) => Find<FloorTile>("Tile" + x + "_" + z);

    [Fact]
    public void DragPansTheCameraUnlessOverAMenuAndPinchZooms()
    {
        Transform camera = Camera.main.transform;
        // A 100-pixel drag to the left moves the camera along x only and keeps its height at 10.
        Play("drag 1160 540 1060 540");
        // 100 pixels at 4 units per 540: the grabbed point stays under the pointer.
        Assert.Equal(new Vector3(100 * 4 / 540f, 10, 0), camera.position);
        // The pinch must shrink the orthographic size into the 3 to 3.5 range.
        Play("pinch 100 200");
        Assert.InRange(Camera.main.orthographicSize, 3, 3.5f);

        // Once a hero is selected and the card menu is open, the same drag must leave the camera
        // where it was.
        Play("GameControl SelectModel Hero");
        Play("CardMenu ShowMenu");
        Vector3 before = camera.position;
        Play("drag 1160 540 1060 540");
        Assert.Equal(before, camera.position);
    }

    [Fact]
    public void PanStopsShortOf20FromTheOriginAndZoomStaysWithin2And5()
    {
        // Each drag covers 1880 pixels, so three drags would carry the camera far past the limit
        // if it were not clamped at a distance of 18 to 20 from the origin.
        for (int i = 0; i < 3; i++) Play("drag 1900 600 20 600");
        Assert.InRange(Vector3.Distance(Camera.main.transform.position, Vector3.zero), 18, 20);
        // A drag off the ground, after an earlier drag, does not pan from that drag's last point.
        Vector3 edge = Camera.main.transform.position;
        Play("drag 1900 600 1800 600");
        Assert.Equal(edge, Camera.main.transform.position);
        // One strong pinch clamps the size at its minimum of 2; two pinches the other way are used
        // to climb from 2 to the maximum of 5.
        Play("pinch 10 1000");
        Assert.Equal(2, Camera.main.orthographicSize);
        Play("pinch 1000 10");
        Play("pinch 1000 10");
        Assert.Equal(5, Camera.main.orthographicSize);
    }

    [Fact]
    public void CameraGoesToTheFightersMidpointAndToTheMenuView()
    {
        // Seeding the generator makes the dice, and so the fight's outcome, repeatable.
        Random.InitState(1);
        Play("GameControl SelectModel Hero");
        Play("GameControl InitiateFight Goblin");
        // With the hero and the goblin one tile apart along z, the camera centres at z 0.5 between
        // them and keeps its height of 10.
        Assert.Equal(new Vector3(0, 10, 0.5f), Camera.main.transform.position);
        Play("GameControl PlayerWinsGame");
        Assert.Equal(Board.Find("MenuView").transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void CardMenuDealsFeatsSpellsAndItemsAndOpensTheChosenCard()
    {
        Play("GameControl SelectModel Hero");
        Play("CardMenu ShowMenu");
        CardMenu menu = Find<CardMenu>("CardMenu");
        // The deck deals every feat first, then the spells, then the items, in the hero's own list
        // order.
        Assert.Equal(hero.feats.Cast<object>().Concat(hero.spellList).Concat(hero.currentItems), menu.cardPanelsInDeck.Select(c => c.GetComponent<CardPanel>().currentCard));
        Assert.Equal(1, menu.GetComponent<CanvasGroup>().alpha);

        // Panel 8 is Fireball, so there are seven feats; panel 10 is the first item, which makes
        // two spells, and with the three items the deck holds 12 cards.
        Play("CardPanel#8 ShowCard");
        Assert.Equal("Fireball", menu.selectedCardHolder.GetComponentsInChildren<SpellPanel>().Single().nameText.text);
        Assert.True(menu.highlightCardEffect.gameObject.activeSelf);
        // The highlight's sibling index is one past the chosen panel's, so it is drawn on top of
        // that panel.
        Assert.Equal(menu.cardPanelsInDeck[7].transform.GetSiblingIndex() + 1, menu.highlightCardEffect.GetSiblingIndex());
        Play("CardPanel#10 ShowCard");
        Assert.Equal("EnergyCrystal1", menu.selectedCardHolder.GetComponentsInChildren<ItemPanel>().Single().itemNameText.text);
        Play("CardMenu HideMenu");
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void CardsOverlapWhenWiderThanTheDeckAndAreCentred()
    {
        CardMenu menu = Find<CardMenu>("CardMenu");
        float[] Positions() => menu.cardPanelsInDeck.Select(c => ((RectTransform)c.transform).anchoredPosition.x).ToArray();
        // A null card opens the menu with no card selected, which lets the test read the panel
        // layout alone.
        menu.ShowMenu(hero, null);
        float[] x = Positions();
        // With 12 cards the step is 1000 / 12, about 83.3 units, and the first and last cards
        // average to 500, so the row is centred.
        Assert.Equal(1000 / 12f, x[1] - x[0], 3);
        Assert.Equal(500, (x[0] + x[11]) / 2, 3);

        // Clearing the seven feats leaves five cards, which fit at a spacing of 100: 300, 400,
        // 500, 600 and 700, still centred on 500.
        hero.feats.Clear();
        menu.ShowMenu(hero, null);
        x = Positions();
        Assert.Equal(new[] { 300f, 400, 500, 600, 700 }, x);

        // When the menu is opened for the altar, it must be hidden again within 30 frames.
        menu.ShowMenu(Find<ModelPiece>("Altar"), null);
        Frames(30);
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void FightShowsVsWhileTheDiceTurnThenTheResult()
    {
        // Seed 2 gives a roll with at least one die of 4 or more, and the fight destroys the
        // goblin.
        Random.InitState(2);
        Play("GameControl SelectModel Hero");
        gc.InitiateFight(goblin);
        // At 119 frames the dice are still on the board and the "vs" image is showing; the result
        // comes only three frames later.
        Frames(119);
        DiceControl[] dice = Object.FindObjectsOfType<DiceControl>();
        Assert.Equal(hero.combatDice, dice.Length);
        Assert.True(gc.defeatedInfo.vsImage.activeSelf);
        Vector3[] faces = { new Vector3(-90, 0, 1), new Vector3(180, 0, 0), new Vector3(0, 0, -90), new Vector3(0, 0, 90), new Vector3(0, 90, 0), new Vector3(90, 0, 0) };
        // Each die must rest within 4 degrees of the rotation that `faces` lists for its number,
        // indexed by `numberInt - 1`.
        Assert.All(dice, die => Assert.InRange(Quaternion.Angle(die.transform.localRotation, Quaternion.Euler(faces[die.numberInt - 1])), 0, 4));
        Assert.Contains(dice, die => die.numberInt >= 4);

        Frames(3);
        Assert.Empty(Object.FindObjectsOfType<DiceControl>());
        Assert.False(gc.defeatedInfo.vsImage.activeSelf);
        Assert.True(gc.defeatedInfo.destroyedImage.activeSelf);
        // A destroyed Unity object compares as false, so this checks that the goblin was
        // destroyed.
        Assert.False(goblin);
        // Interactions must be turned back on and one attack counted once the dice are cleared.
        Assert.False(gc.disableInteractions);
        Assert.Equal(1, hero.attacksThisTurn);
    }

    [Fact]
    public void EffectsMenuListsSpellItemAndFeatEffectsUnderTheirHeadings()
    {
        Play("GameControl SelectModel Hero");
        Play("EffectsMenu ShowMenu");
        EffectsMenu menu = Find<EffectsMenu>("EffectsMenu");
        // Before any spell, item or feat takes effect, the text is empty.
        Assert.Equal("", menu.textField.text);
        gc.CastSpell(hero.spellList[0]);
        hero.currentItems[2].UseItem();
        hero.AddFeatEffect(hero.feats[3]);
        Play("EffectsMenu ShowMenu");
        // Each section is a heading, a blank line, then "name - description" entries each followed
        // by four newlines, in the order spells, items, feats.
        Assert.Equal("Spell Effects:\n\nFireball - A ball of fire strikes one enemy in sight.\n\n\n\nItem Effects:\n\nPotion - Drink to feel better.\n\n\n\n" +
            "Feat Effects:\n\nFocus - The hero performs Focus.\\nOnce per game.\n\n\n\n", menu.textField.text);
        Play("EffectsMenu HideMenu");
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void WoundsAndTheirEffects()
    {
        // Adding zero wounds and then three leaves the hero standing; the fourth wound matches the
        // "of 4" limit and destroys it.
        Assert.Equal(WoundEffects.None, hero.AddWounds(0));
        Assert.Equal(WoundEffects.None, hero.AddWounds(3));
        Assert.Equal(WoundEffects.Destroyed, hero.AddWounds(1));
        // Adding zero wounds to the goblin must still bring the map's objective prompt onto the
        // overlay after one frame.
        goblin.AddWounds(0);
        Frames(1);
        Assert.Equal(gc.currentMap.mapObjectivePrompt, gc.overlayMenu.objectiveText.text);

        ModelPiece altar = Find<ModelPiece>("Altar");
        // Setting the altar's `woundEffect` makes the wound report Crippled, so the crippled
        // branch runs: the image is shown, the line is logged and the altar keeps its tile.
        altar.woundEffect = WoundEffects.Crippled;
        gc.ProcessCombatEffect(altar.AddWounds(1), altar);
        Assert.True(gc.defeatedInfo.crippledImage.activeSelf);
        Assert.Equal("Altar is Crippled.\n", gc.overlayMenu.gameLogText.text);
        Assert.Contains(altar, Tile(0, -1).occupyingModelPieces);

        // A killed minion leaves its tile at once but is destroyed only after the next frame, when
        // the objective text also changes.
        gc.ProcessCombatEffect(goblin.AddWounds(1), goblin);
        Assert.DoesNotContain(goblin, Tile(0, 1).occupyingModelPieces);
        // The lose menu stays hidden because a hero is still alive.
        Assert.False(gc.endGameLoseMenu.gameObject.activeSelf);
        Frames(1);
        Assert.False(goblin);
        Assert.Equal("The goblin bleeds. Finish it!", gc.overlayMenu.objectiveText.text);
    }

    [Fact]
    public void LosingTheLastHeroFadesInTheLoseMenu()
    {
        // Four wounds destroy the last hero, so the lose menu turns on at alpha 0 and reaches 1
        // after 60 frames, one second.
        gc.ProcessCombatEffect(hero.AddWounds(4), hero);
        CanvasGroup menu = gc.endGameLoseMenu.GetComponent<CanvasGroup>();
        Assert.True(menu.gameObject.activeSelf);
        Assert.Equal(0, menu.alpha);
        Frames(60);
        Assert.Equal(1, menu.alpha);
        Play("EndGameLoseMenu HideMenu");
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void WinMenuListsGoldAndItemTreasureAndSumsThePartyGold()
    {
        Treasure[] cards = gc.treasureMenu.treasureCards;
        // The cards are added straight to `treasureFound` without being given, so the only gold is
        // the 30 added below.
        hero.treasureFound.AddRange(new[] { cards[0], cards[1], cards[3] });
        hero.ChangeGoldCount(30);
        Play("GameControl PlayerWinsGame");
        string text = gc.endGameWinMenu.titleText.text;
        // Only the gold and item cards are listed; the card at index 3 is left out of the list,
        // and the quest reward of 100 plus the hero's 30 gives the party total of 130.
        Assert.Contains("Treasure found:\n\nGold Coins\nGolden Idol\n\n\nQuest Gold reward: 100", text);
        Assert.Contains("Total Party Gold earned: 130", text);
        Assert.Equal(GameState.Menu, gc.gameState);
        Play("EndGameWinMenu HideMenu");
        Assert.False(gc.endGameWinMenu.gameObject.activeSelf);
    }

    [Fact]
    public void FrameRateLabelIsAMovingAverage()
    {
        // After the first frame the label reads 1.7 ms; after 120 frames of 1/60 s the average
        // settles at 16.7 ms and 60 fps.
        Assert.Equal(new[] { "1.7 ms (600 fps)" }, GUI.labels);
        Frames(120);
        Assert.Equal(new[] { "16.7 ms (60 fps)" }, GUI.labels);
    }

    [Fact]
    public void FeatRules()
    {
        gc.SelectModel(hero);
        Feat Feat(FeatType featType) => hero.feats.Single(f => f.featType == featType);

        // The goblin in the hall blocks both searches; WhirlWind needs it beside the hero.
        Assert.False(Feat(FeatType.SearchForTrapsAndDoors).CanUseFeatNow());
        Assert.False(Feat(FeatType.SearchForTreasure).CanUseFeatNow());
        Assert.True(Feat(FeatType.WhirlWind).CanUseFeatNow());
        // Marking WhirlWind as used blocks it for the rest of the game.
        Feat(FeatType.WhirlWind).usedThisGame = true;
        Assert.False(Feat(FeatType.WhirlWind).CanUseFeatNow());
        // DisarmTraps stays unavailable until the trap is revealed.
        Assert.False(Feat(FeatType.DisarmTraps).CanUseFeatNow());
        Find<Trap>("Trap").RevealTrap();
        Assert.True(Feat(FeatType.DisarmTraps).CanUseFeatNow());

        // The goblin is destroyed only after a frame, and only then is treasure search allowed.
        goblin.RemovePiece();
        Frames(1);
        Assert.True(Feat(FeatType.SearchForTreasure).CanUseFeatNow());
        // While one search is in effect, the other search is blocked.
        hero.AddFeatEffect(Feat(FeatType.SearchForTrapsAndDoors));
        Assert.False(Feat(FeatType.SearchForTreasure).CanUseFeatNow());
        hero.featsInEffect.Clear();
        // A room already searched blocks a second search, and with the goblin gone nothing is
        // beside the hero for WhirlWind.
        hero.currentTiles[0].room.searchedForDoorsAndTraps = true;
        Assert.False(Feat(FeatType.SearchForTrapsAndDoors).CanUseFeatNow());
        Assert.False(Feat(FeatType.WhirlWind).CanUseFeatNow());

        Assert.True(Feat(FeatType.Focus).CanUseFeatNow());
        // Focus needs the hero to have made no attack this turn, and a summoning-sick hero cannot
        // disarm traps.
        hero.attacksThisTurn = 1;
        Assert.False(Feat(FeatType.Focus).CanUseFeatNow());
        hero.attacksThisTurn = 0;
        hero.summoningSick = true;
        Assert.False(Feat(FeatType.DisarmTraps).CanUseFeatNow());
    }

    [Fact]
    public void FeatsMenuShowsOnePanelPerFeatWithItsUseButton()
    {
        Play("GameControl SelectModel Hero");
        Play("FeatsMenu ShowMenu");
        FeatsMenu menu = Find<FeatsMenu>("FeatsMenu");
        FeatPanel[] panels = menu.GetComponentsInChildren<FeatPanel>();
        Assert.Equal(hero.feats, panels.Select(p => p.currentFeat));
        // Seven panels of 200 units set the content width to 1400, and the content starts shifted
        // 200 units to the left.
        Assert.Equal(new Vector2(7 * 200, 0), menu.contentRect.sizeDelta);
        Assert.Equal(-200, menu.contentRect.anchoredPosition.x);
        // Only the first four feat panels show a use button.
        Assert.Equal(new[] { true, true, true, true, false, false, false }, panels.Select(p => p.useItemButton.activeSelf));
        Play("FeatsMenu HideMenu");
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void AlteredFateWhirlWindAndTheOtherPrompts()
    {
        Random.InitState(1);
        Play("GameControl SelectModel Hero");
        Play("FeatsMenu ShowMenu");
        // AlteredFate, panel 1, acts on the goblin: it becomes summoning-sick and carries the feat
        // in its own effects list.
        Play("FeatPanel#1 PerformFeat");
        Assert.True(goblin.summoningSick);
        Assert.Contains(hero.feats[0], goblin.featsInEffect);
        Assert.StartsWith("Hero performs feat AlteredFate", gc.overlayMenu.promptText.text);
        Play("FeatPanel#4 PerformFeat");
        Assert.StartsWith("Hero performs feat Focus", gc.overlayMenu.promptText.text);
        Assert.True(hero.IsAffectedByFeat(FeatType.Focus));

        // A second minion beside the hero: WhirlWind fights both, one after the other.
        EnemyMinion orc = Object.Instantiate(gc.currentMap.wanderingMonster, hero.transform.parent).GetComponent<EnemyMinion>();
        orc.transform.position = Tile(1, 0).transform.position;
        orc.SpawnModelSetup();
        Play("FeatPanel#2 PerformFeat");
        // After the wait, both fights have run, giving two attacks, and the queue of combat
        // targets is empty.
        Play("wait 2");
        Assert.Equal(2, hero.attacksThisTurn);
        Assert.Empty(gc.multipleCombatTargets);
    }

    [Fact]
    public void SearchesRevealTrapsAndDoorsAndDrawTreasure()
    {
        Random.InitState(1);
        Play("GameControl SelectModel Hero");
        Play("FeatsMenu ShowMenu");
        // Panel 5 runs the trap-and-door search: the door is revealed and the wall on its side of
        // Tile(1, 1) is gone, the trap shows, the log lists the door before the trap, and the room
        // is marked as searched.
        Play("FeatPanel#5 PerformFeat");
        AutoOpeningDoor door = Find<AutoOpeningDoor>("Door");
        Assert.False(door.hidden);
        Assert.Null(Tile(1, 1).GetWallInDirection(90));
        Assert.False(Find<Trap>("Trap").hidden);
        Assert.Equal("Found a hidden door!\nFound a hidden trap!\n", gc.overlayMenu.gameLogText.text);
        Assert.True(hero.currentTiles[0].room.searchedForDoorsAndTraps);

        // Panel 6 runs the treasure search, which opens the treasure menu with a card the hero has
        // now found and marks the room.
        Play("FeatPanel#6 PerformFeat");
        Assert.True(gc.treasureMenu.gameObject.activeSelf);
        Assert.Contains(gc.treasureMenu.currentTreasure, hero.treasureFound);
        Assert.True(hero.currentTiles[0].room.searchedForTreasure);
    }

    [Fact]
    public void DisarmTrapsRemovesTheRevealedTrap()
    {
        Random.InitState(1);
        Trap trap = Find<Trap>("Trap");
        trap.RevealTrap();
        // The feat is activated directly, without selecting the hero; the trap is destroyed after
        // a frame and the "Traps" tutorial card is shown.
        hero.feats.Single(f => f.featType == FeatType.DisarmTraps).ActivateFeat();
        Frames(1);
        Assert.False(trap);
        Assert.Equal("Hero removes the adjacent trap.", gc.overlayMenu.promptText.text);
        Assert.Equal("Traps", gc.tutorialMenu.cardName.text);
    }

    [Fact]
    public void WallsStandOnRoomEdgesAndTheLaterOfTwoIsFlagged()
    {
        Assert.Empty(Tile(0, 0).walls);
        // Walls appear only on room edges, so the corner tile (-1, -1) has walls facing 180 and
        // 270 and the centre tile has none.
        Assert.Equal(new[] { 180, 270 }, Tile(-1, -1).walls.Select(w => w.direction));
        Wall hallSide = Tile(1, 0).GetWallInDirection(90);
        Assert.Equal(new Vector3(2, 0, 0), hallSide.transform.position);
        // No tile lies past the hall-side wall, while direction 315 from (1, 0) reaches the
        // diagonal tile (0, 1).
        Assert.Null(Tile(1, 0).GetTileInDirection(90));
        Assert.Equal(Tile(0, 1), Tile(1, 0).GetTileInDirection(315));

        // Revealing the vault builds the wall facing back onto the hall side; of the pair, only
        // the later one, on Tile(2, 0), is flagged as a duplicate.
        Find<Room>("Vault").RevealRoom();
        Frames(1);
        Assert.False(hallSide.duplicateModel);
        Assert.True(Tile(2, 0).GetWallInDirection(270).duplicateModel);
        Assert.False(Tile(4, 0).GetWallInDirection(90).duplicateModel);

        // Highlights sit at different heights: movement at 0.02, attack at 0.04, and path and
        // casting at 0.06.
        Tile(0, 0).HighlightPath();
        Tile(0, 0).HighlightCasting();
        Assert.Equal(0.06f, Tile(0, 0).pathHighlight.transform.localPosition.y);
        Assert.Equal(0.06f, Tile(0, 0).castingHighlight.transform.localPosition.y);
    }

    [Fact]
    public void SelectingHighlightsAttacksOnDefendersAndMovesOnFreeTiles()
    {
        Play("GameControl SelectModel Hero");
        Assert.Equal(hero, gc.selectedModelPiece);
        Assert.Equal(0.04f, Tile(0, 1).attackHighlight.transform.localPosition.y);
        Assert.True(Tile(0, -1).attackHighlight);
        Assert.Equal(0.02f, Tile(1, 0).movementHighlight.transform.localPosition.y);
        Assert.True(Tile(-1, 0).movementHighlight);
        // The four clones are attack highlights on the goblin's and the altar's tiles and movement
        // highlights on the two free tiles beside the hero.
        Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name.Contains("Highlight(Clone)")));

        // Selecting the goblin targets the hero's tile but not the altar's, so the altar is marked
        // only as something the hero can attack.
        Play("GameControl SelectModel Goblin");
        Assert.True(Tile(0, 0).attackHighlight);
        Assert.False(Tile(0, -1).attackHighlight);
    }

    [Fact]
    public void SpellPanelShowsTheSpellAndCastingStartsItsCooldown()
    {
        Play("GameControl SelectModel Hero");
        Play("CardMenu ShowMenu");
        Play("CardPanel#8 ShowCard");
        SpellPanel panel = Object.FindObjectOfType<SpellPanel>();
        Assert.Equal(new[] { "Fireball", "Range: 6", "Major Fire Spell", "Line of Sight required" }, new[] { panel.nameText.text, panel.rangeText.text, panel.magicSchoolText.text, panel.lOSText.text });
        Assert.True(panel.LOSImageOn.gameObject.activeSelf);
        Assert.False(panel.LOSImageOff.gameObject.activeSelf);
        Assert.True(panel.castSpellButton.activeSelf);
        Assert.Equal("Cast Spell using EnergyCrystal3", panel.castAttackSpellUsingPowerCrystalButton.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text);

        Play("SpellPanel CastSpell");
        Spell fireball = hero.spellList[0];
        // Casting Fireball sets a cooldown of 2 rounds and removes both cast buttons, leaving the
        // reduce button that names EnergyCrystal1.
        Assert.Equal(2, fireball.roundsToCooldown);
        Assert.Contains(fireball, hero.spellsCastThisTurn);
        Assert.Equal("Hero casts Fireball.\n", gc.overlayMenu.gameLogText.text);
        Play("CardPanel#8 ShowCard");
        panel = Object.FindObjectOfType<SpellPanel>();
        Assert.False(panel.castSpellButton.activeSelf);
        Assert.False(panel.castAttackSpellUsingPowerCrystalButton.activeSelf);
        Assert.Equal("Reduce Cooldown using EnergyCrystal1", panel.reduceCoolDownButton.GetComponentsInChildren<UnityEngine.UI.Text>().Single().text);
        // The panel turns 90 degrees for each cooldown round, so 2 rounds give 180 here and 1
        // round gives 90 in the next test.
        Assert.Equal(180, panel.transform.localRotation.eulerAngles.z, 3);
    }

    [Fact]
    public void CooldownTurnsThePanelUnlessUnderFocusAndCrystalsAreSpent()
    {
        CardMenu menu = Find<CardMenu>("CardMenu");
        Spell heal = hero.spellList[1];
        gc.SelectModel(hero);
        heal.roundsToCooldown = 1;
        menu.ShowMenu(hero, heal);
        SpellPanel panel = menu.selectedCardHolder.GetComponentsInChildren<SpellPanel>().Single();
        // A cooling-down card is also scaled to 0.7.
        Assert.Equal(90, panel.transform.localRotation.eulerAngles.z, 3);
        Assert.Equal(Vector3.one * 0.7f, panel.transform.localScale);

        // Under Focus the card shows upright and can be cast, and casting it leaves the cooldown
        // at 1.
        hero.AddFeatEffect(hero.feats.Single(f => f.featType == FeatType.Focus));
        menu.ShowMenu(hero, heal);
        Frames(1);
        panel = menu.selectedCardHolder.GetComponentsInChildren<SpellPanel>().Single();
        Assert.Equal(Quaternion.identity, panel.transform.localRotation);
        Assert.True(panel.castSpellButton.activeSelf);
        gc.CastSpell(heal);
        Assert.Equal(1, heal.roundsToCooldown);

        // Reducing spends EnergyCrystal1 and lowers the cooldown from 1 to 0; casting with a
        // crystal spends EnergyCrystal3.
        gc.ReduceCoolDownOnSpell(heal);
        Assert.Equal(0, heal.roundsToCooldown);
        gc.CastAttackSpellUsingPowerCrystal(hero.spellList[0]);
        Assert.Equal(new[] { "EnergyCrystal1", "EnergyCrystal3" }, hero.itemsInEffect.Select(i => i.name));
        Assert.Contains(hero.spellList[0], hero.spellsCastThisTurn);
        // A second reduce leaves the cooldown at 0.
        gc.ReduceCoolDownOnSpell(heal);
        Assert.Equal(0, heal.roundsToCooldown);
    }

    [Fact]
    public void TreasureDeckIsDrawnWithoutReplacementAndRefilled()
    {
        Random.InitState(1);
        TreasureMenu menu = gc.treasureMenu;
        // Five draws return each of the five cards once, so the deck is empty afterwards.
        var drawn = Enumerable.Range(0, 5).Select(i => menu.ShowMenu(hero)).ToList();
        Assert.Equal(menu.treasureCards.OrderBy(t => t.treasureName), drawn.OrderBy(t => t.treasureName));
        Assert.Empty(menu.treasureDeck);
        // Drawing from the empty deck refills it and takes one card, leaving four.
        menu.ShowMenu(hero);
        Assert.Equal(4, menu.treasureDeck.Count);
        Play("TreasureMenu HideMenu");
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void EachTreasureTypeDoesItsWork()
    {
        Treasure[] cards = gc.treasureMenu.treasureCards;
        // Card 0 gives 25 gold, which shows at once in the defender info text.
        cards[0].GiveTreasureToHero(hero);
        Assert.Equal(25, hero.GetGoldCount());
        Assert.Equal("Wounds: 0 of 4\nGold: 25", gc.infoPanel.defendingModelInfo.modelInfoText.text);
        cards[1].GiveTreasureToHero(hero);
        Assert.Equal("GoldenIdol(Clone)", hero.currentItems.Last().name);
        // Card 3 places a revealed trap on the hero's tile and deals one wound; card 4 gives
        // nothing.
        cards[3].GiveTreasureToHero(hero);
        Trap trap = (Trap)hero.currentTiles[0].GetModelOfTypeOnThisTile(typeof(Trap));
        Assert.False(trap.hidden);
        Assert.Equal(1, hero.wounds);
        cards[4].GiveTreasureToHero(hero);
        Assert.Equal("Hero found nothing.", gc.overlayMenu.promptText.text);

        // The monster takes the first free tile beside the hero, the trigger point there fires,
        // and it attacks.
        cards[2].GiveTreasureToHero(hero);
        EnemyMinion monster = (EnemyMinion)Tile(1, 0).GetModelOfTypeOnThisTile(typeof(EnemyMinion));
        Assert.Equal(hero, gc.defendingModelPiece);
        // The new monster stands on Tile(1, 0), turned to a yaw of 270 toward the hero, and the
        // hero is marked as the defender.
        Assert.Equal(270, monster.transform.rotation.eulerAngles.y, 3);
        // `treasureFound` keeps the cards in the order they were given.
        Assert.Equal(new[] { cards[0], cards[1], cards[3], cards[4], cards[2] }, hero.treasureFound);
        // After 70 frames the ambush has run: its tutorial card and objective are shown and the
        // "Ambush" object no longer exists.
        Frames(70);
        Assert.Equal("Ambush", gc.tutorialMenu.cardName.text);
        Assert.Equal("A wandering monster roams the hall.", gc.overlayMenu.objectiveText.text);
        Assert.Null(Board.Find("Ambush"));
    }

    [Fact]
    public void TriggerActionsDoTheirWork()
    {
        // Remove: the goblin's removal reveals the vault and opens the door into it.
        goblin.RemovePiece();
        Frames(1);
        Assert.True(Board.Find("Vault").activeSelf);
        Assert.Null(Board.Find("Door"));

        // The other actions, each run as a Remove trigger.
        TriggerAction action = Board.Find("Altar").AddComponent<TriggerAction>();
        // An empty target list leaves `actionTarget` as the only target.
        action.actionTargets = new GameObject[0];
        action.actionType = actionType.Create;
        action.actionTarget = Board.Find("TutorialMenu");
        // The Hurt call leaves the menu inactive; only the Remove call turns it on.
        action.TriggerHurtAction();
        Assert.False(action.actionTarget.activeSelf);
        action.TriggerRemoveAction();
        Assert.True(action.actionTarget.activeSelf);

        // UseItem acts on the selected piece, so the hero is selected first.
        gc.selectedModelPiece = hero;
        action.actionType = actionType.UseItem;
        action.itemType = ItemType.EnergyCrystalPower3;
        // The Remove call puts EnergyCrystal3 into effect on the hero.
        action.TriggerRemoveAction();
        Assert.Equal("EnergyCrystal3", hero.itemsInEffect.Single().itemName);

        action.actionType = actionType.CollectStartingItemsAndSpells;
        // The Remove call adds a Rope item and the Frostbolt spell to the ends of the hero's
        // lists.
        action.TriggerRemoveAction();
        Assert.Equal("Rope", hero.currentItems.Last().itemName);
        Assert.Equal("Frostbolt", hero.spellList.Last().spellName);

        action.actionType = actionType.Remove;
        action.actionTarget = Board.Find("Trap");
        action.TriggerRemoveAction();
        Frames(1);
        Assert.False(Board.Find("Trap"));
        Assert.Equal("Traps", gc.tutorialMenu.cardName.text);

        // The altar's own removal wins while every hero stands in its room.
        Find<ModelPiece>("Altar").RemovePiece();
        Assert.True(gc.endGameWinMenu.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialPagingWrapsBothWays()
    {
        Play("TutorialMenu ShowTutorial");
        Assert.Equal("Welcome", gc.tutorialMenu.cardName.text);
        // The cards start at "Welcome", and going back from it wraps to "Traps"; two steps forward
        // from "Traps" wrap past "Welcome" to "Ambush".
        Play("TutorialMenu PrevCard");
        Assert.Equal("Traps", gc.tutorialMenu.cardName.text);
        Play("TutorialMenu NextCard");
        Play("TutorialMenu NextCard");
        Assert.Equal("Ambush", gc.tutorialMenu.cardName.text);
        Play("TutorialMenu HideMenu");
        Assert.False(gc.tutorialMenu.gameObject.activeSelf);
    }

    [Fact]
    public void TheLargerDeltaDecidesTheDragPlane()
    {
        // The plane comes from the pointer delta alone.
        DragEventAnalysis.eDragPlane Plane(float x, float y) => new DragEventAnalysis(new PointerEventData(EventSystem.current) { delta = new Vector2(x, y) }).DragPlane;
        // The axis with the larger absolute delta wins: (5, -3) is Horizontal and (3, -5) is
        // Vertical, and equal sizes such as (-4, 4) give None.
        Assert.Equal(DragEventAnalysis.eDragPlane.Horizontal, Plane(5, -3));
        Assert.Equal(DragEventAnalysis.eDragPlane.Vertical, Plane(3, -5));
        Assert.Equal(DragEventAnalysis.eDragPlane.None, Plane(-4, 4));
    }
}
