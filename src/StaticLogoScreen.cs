/*
 * Fills the logo screen's version label once, at start, with the required manual classification.
 * It adds a second line of text unless the demo settings hide the website reference.
 */
using UnityEngine;

/// <summary>
/// Displays the required manual version on the static logo screen.
/// </summary>
public class StaticLogoScreen : MonoBehaviour
{
    public TMPro.TextMeshPro ManualVersionText;

    protected void Start()
    {
        if (Assets.Scripts.DemoManager.Instance.Settings.HideManualWebsiteReference)
        {
            ManualVersionText.text = string.Format("Bomb Defusal Manual version {0} required", Assets.Scripts.Manual.ManualMetaData.BOMB_CLASSIFICATION);
        }
        else
        {
            ManualVersionText.text = string.Format("Bomb Defusal Manual version {0} required\nwww.readerguide.example", Assets.Scripts.Manual.ManualMetaData.BOMB_CLASSIFICATION);
        }
    }
}
