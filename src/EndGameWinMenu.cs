/*
 * Shows the victory screen, listing the treasure the heroes found and the party's gold. ShowMenu
 * activates the object, which makes OnEnable start a 0.7 second fade-in, then builds the summary
 * text and switches the game into its menu state.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameWinMenu : MonoBehaviour
{

    public Text titleText;
    public GameControl gc;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        GetComponent<CanvasGroup>().alpha = 0f;
        LeanTween.cancel(gameObject);
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.7f).setEase(LeanTweenType.easeOutSine);
    }

    /// <summary>
    /// Only treasures of type Gold or Item are listed by name; gold is counted through each hero's
    /// GetGoldCount. With heroes holding 30 and 20 gold and a quest reward of 100, the total line
    /// reads 150.
    /// </summary>
    public void ShowMenu()
    {
        gameObject.SetActive(true);

        string textToShow = "Our Heroes are Victorious!\n\nTreasure found:\n\n";
        int totalPartyGold = 0;

        foreach (Hero hero in gc.heroes)
        {
            foreach (Treasure treasure in hero.treasureFound)
            {
                if (treasure.treasureType == TreasureType.Gold || treasure.treasureType == TreasureType.Item)
                {
                    textToShow += treasure.treasureName + "\n";
                }
            }
            totalPartyGold += hero.GetGoldCount();
        }
        textToShow += "\n\nQuest Gold reward: " + gc.currentMap.goldReward + "\n\n";
        textToShow += "Total Party Gold earned: " + (totalPartyGold + gc.currentMap.goldReward) + "\n\n";
        textToShow += "Proceed to your next adventure!";

        titleText.text = textToShow;

        // Setting the state to Menu here ends play once the win screen is up.
        gc.gameState = GameState.Menu;
    }

    public void HideMenu()
    {
        LeanTween.cancel(gameObject);
        gameObject.SetActive(false);
    }
}
