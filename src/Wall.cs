/*
 * A data-only component holding a wall's direction and a duplicateModel flag, with no behaviour.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public int direction;
    public bool duplicateModel;
}
