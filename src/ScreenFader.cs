/*
 * Forwards this camera's post-render callback to ScreenFaderUtil, which draws the fade overlay.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
    private void OnPostRender()
    {
        ScreenFaderUtil.Instance.OnCustomPostRender();
    }
}
