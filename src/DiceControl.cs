/*
 * Controls a die object that finds the GameControl at Start. Setting `testOn` starts a one-time
 * local rotation tween to the Euler angles for face `numberInt`. `ForceDiceSide` maps faces 1 to 6
 * to angles and returns zero for any other value. `PopOff` destroys the die.
 */
using UnityEngine;

public class DiceControl : MonoBehaviour
{
    public bool testOn;
    public GameControl gc;
    public int numberInt = 6;

    Vector3 lastContactTouchPosition;

    public bool selected = false;
    Vector3 lastSelectedPosition;

    
    // Start is called before the first frame update
    void Start()
    {
        gc = FindObjectOfType<GameControl>();
        selected = false;
    }

    float spinVal;

    // Update is called once per frame
    void Update()
    {

        if (testOn)
        {
            float rotTime = 2f;

            // With rotTime 2, the tween waits 1 second and then rotates over 1 second.
            LeanTween.rotateLocal(gameObject, ForceDiceSide(numberInt), rotTime / 2).setDelay(rotTime / 2);

            // Clearing the flag keeps the tween from starting again on the next frame.
            testOn = false;
        }

        // Advances 90 degrees per second and wraps to 0 once it reaches 360.
        spinVal += Time.deltaTime * 90;

        if(spinVal >= 360f)
        {
            spinVal = 0;
        }

    }

    Vector3 ForceDiceSide(int side)
    {
        switch (side)
        {
            case 1: return new Vector3(-90, 0, 1);
            case 2: return new Vector3(180, 0, 0);
            case 3: return new Vector3(0, 0, -90);
            case 4: return new Vector3(0, 0, 90);
            case 5: return new Vector3(0, 90, 0);
            case 6: return new Vector3(90, 0, 0);
        }

        return Vector3.zero;
    }

    public void PopOff()
    {
        Destroy(gameObject);
    }
}
