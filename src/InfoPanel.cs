/*
 * Holds the panel that shows the defending model's name and wounds.
 */
using UnityEngine;

public class InfoPanel : MonoBehaviour
{
    public ModelInfo defendingModelInfo;
}
