using UnityEngine;
using UnityEngine.UI;

public class OverlayMenu : MonoBehaviour
{
    public Text promptText;
    public Text gameLogText;
    public Text objectiveText;
    public GameControl gc;

    // Update is called once per frame
    void Update()
    {
        // The objective follows the map's prompt, which triggers may change.
        objectiveText.text = gc.currentMap.mapObjectivePrompt;
    }

    public void DrawPrompt(string prompt)
    {
        promptText.text = prompt;
        promptText.gameObject.SetActive(true);
    }

    public void AddGameLogText(string logText)
    {
        gameLogText.text += logText + "\n";
    }
}
