/*
 * On Awake, writes the classification string from the manual metadata into the TextMeshPro
 * component on the same object.
 */
using TMPro;
using UnityEngine;

public class BombClassification : MonoBehaviour
{

    private void Awake()
    {
        TextMeshPro text = GetComponent<TextMeshPro>();
        text.text = Assets.Scripts.Manual.ManualMetaData.BOMB_CLASSIFICATION;
    }
}
