/*
 * Shows a timed spectator warning on the mirrored display. The overlay starts hidden; each call,
 * only while the VR device mirrors its display, runs a coroutine that fades the warning in, holds
 * it for five seconds, fades it out and then deactivates it.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.VR;

public class MirroredDisplayOverlay : MonoBehaviour {

    public PulseChildOpacity SpectatorWarning;

    protected float spectatorWarningDisplayTime = 5f;

    private void Awake()
    {
        SpectatorWarning.gameObject.SetActive(false);
    }

    public void ShowSpecatorWarning()
    {
        if (AbstractVRDevice.Instance.IsMirrorDisplay())
        {
            // A warning still showing starts over, so an earlier call cannot hide it early.
            StopAllCoroutines();
            StartCoroutine(ShowSpectatorWarningRoutine());
        }
    }

    protected IEnumerator ShowSpectatorWarningRoutine()
    {
        SpectatorWarning.gameObject.SetActive(true);
        SpectatorWarning.Opacity = 0f;
        
        SpectatorWarning.SetAnimation(PulseChildOpacity.AnimationState.FadeIn);
        yield return new WaitForSeconds(spectatorWarningDisplayTime);

        SpectatorWarning.SetAnimation(PulseChildOpacity.AnimationState.FadeOutAndStop);
        // Waits for the fade-out's own duration before deactivating, so the warning is not cut off
        // mid-fade.
        yield return new WaitForSeconds(SpectatorWarning.AnimationTime);
        SpectatorWarning.gameObject.SetActive(false);
    }
}
