using UnityEngine;

/// <summary>
/// Holds the name, text and sprite that TutorialMenu draws for one page.
/// </summary>
public class TutorialCard : MonoBehaviour 
{
	public string cardName;
	public string cardDescription;
	public Sprite sprite;
	GameControl gc;

	// Use this for initialization
	void Start () 
	{
		gc = FindObjectOfType<GameControl>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
