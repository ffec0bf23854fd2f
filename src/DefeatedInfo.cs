/*
 * Shows a single overlay image at a time. Every show method calls `HideAll` first, then
 * reactivates this object and one image. `ShowEffect` maps Boned, Crippled and Destroyed to their
 * images; any other WoundEffects value leaves the display unchanged.
 */
using UnityEngine;

public class DefeatedInfo : MonoBehaviour
{
    public GameObject destroyedImage;
    public GameObject bonedImage;
    public GameObject crippledImage;
    public GameObject vsImage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void ShowEffect(WoundEffects effect)
    {
        if(effect == WoundEffects.Boned)
        {
            ShowBoned();
        }
        if (effect == WoundEffects.Crippled)
        {
            ShowCrippled();
        }
        if (effect == WoundEffects.Destroyed)
        {
            ShowDestroyed();
        }
    }


    public void ShowFight()
    {
        HideAll();

        gameObject.SetActive(true);
        vsImage.SetActive(true);
    }

    /// <summary>
    /// Deactivating the root too means `HideAll` alone hides the whole overlay; the show methods
    /// turn it back on afterwards.
    /// </summary>
    public void HideAll()
    {
        gameObject.SetActive(false);
        destroyedImage.SetActive(false);
        bonedImage.SetActive(false);
        crippledImage.SetActive(false);
        vsImage.SetActive(false);
    }

    void ShowDestroyed()
    {
        HideAll();

        gameObject.SetActive(true);
        destroyedImage.SetActive(true);
    }

    void ShowBoned()
    {
        HideAll();

        gameObject.SetActive(true);
        bonedImage.SetActive(true);
    }

    void ShowCrippled()
    {
        HideAll();

        gameObject.SetActive(true);
        crippledImage.SetActive(true);
    }

}
