/*
 * Shows the defeat screen: activating it triggers OnEnable, which fades the canvas group from
 * transparent to opaque over 0.7 seconds, and HideMenu stops any fade and deactivates at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameLoseMenu : MonoBehaviour
{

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

    public void ShowMenu()
    {
        gameObject.SetActive(true);

    }

    public void HideMenu()
    {
        LeanTween.cancel(gameObject);
        gameObject.SetActive(false);
    }
}
