/*
 * Keeps one fade overlay that survives scene loads. Fade starts a coroutine that blends
 * currentColor from one color to another each frame. OnCustomPostRender, called from a camera's
 * ScreenFader, draws a full-screen quad in that color while isFading is set. With hold true the
 * final color keeps drawing after the fade ends, which is how a fade to black leaves the screen
 * black until a later fade clears it. Each Fade call stops the running fade coroutine, so an
 * interrupted fade's callback never runs.
 */
using Assets.Scripts.Platform;
using BombGame;
using UnityEngine;
using System.Collections;

public class ScreenFaderUtil : MonoBehaviour
{
    private static ScreenFaderUtil instance = null;
    /// <summary>
    /// Creates an object on first use if none exists. Awake registers it and marks it to survive
    /// scene loads.
    /// </summary>
    public static ScreenFaderUtil Instance
    {
        get
        {
            if (ScreenFaderUtil.instance == null)
            {
                ScreenFaderUtil.instance = new GameObject("ScreenFadeUtil").AddComponent<ScreenFaderUtil>();
            }

            return ScreenFaderUtil.instance;
        }
    }

    private Material fadeMaterial;

    protected VoidDelegate lastOnComplete = null;

    protected bool isFading = false;
    protected Color currentColor;

    private void Awake()
    {
        GameObject.DontDestroyOnLoad(this);

        ScreenFaderUtil.instance = this;

        this.fadeMaterial = new Material(Shader.Find("Transparent/Diffuse"));
    }

    private void OnDestroy()
    {
        ScreenFaderUtil.instance = null;
    }

    /// <summary>
    /// The orthographic projection maps 0 to 1 onto the full viewport, so the quad covers the
    /// screen.
    /// </summary>
    private void DrawQuad(Color color)
    {
        this.fadeMaterial.color = color;
        this.fadeMaterial.SetPass(0);

        GL.PushMatrix();
        GL.LoadOrtho();
        GL.Color(this.fadeMaterial.color);
        GL.Begin(GL.QUADS);
        GL.Vertex3(0, 0, -12);
        GL.Vertex3(0, 1, -12);
        GL.Vertex3(1, 1, -12);
        GL.Vertex3(1, 0, -12);
        GL.End();
        GL.PopMatrix();
    }

    public void OnCustomPostRender()
    {
        if (this.isFading)
        {
            this.DrawQuad(this.currentColor);
        }
    }

    /// <summary>
    /// A duration of zero or less snaps to toColor immediately. The routine still runs for a frame
    /// or two and then calls onComplete.
    /// </summary>
    public void Fade(Color fromColor, Color toColor, float fadeDuration, bool hold, VoidDelegate onComplete)
    {
        StopAllCoroutines();

        if (fadeDuration <= 0)
        {
            this.SetFade(toColor);

            fromColor = toColor;
        }

        StartCoroutine(this.FadeRoutine(fromColor, toColor, fadeDuration, hold, onComplete));
    }

    protected void SetFade(Color color)
    {
        this.isFading = true;
        this.currentColor = color;
    }

    protected IEnumerator FadeRoutine(Color fromColor, Color toColor, float fadeDuration, bool hold, VoidDelegate onComplete=null)
    {
        this.isFading = true;

        this.lastOnComplete = onComplete;

        float t = 0;

        // Example: a 2 s fade at 60 frames per second adds about 0.0083 to t each frame, finishing
        // in roughly 120 frames.
        while (t < 1)
        {
            this.currentColor = Color.Lerp(fromColor, toColor, t);

            yield return new WaitForEndOfFrame();

            if (fadeDuration <= 0)
            {
                t = 1;
            }
            else
            {
                t = Mathf.Clamp01(t + (Time.deltaTime / fadeDuration));
            }
        }

        this.currentColor = toColor;

        // One more frame is drawn at the final color before the overlay can be released.
        yield return new WaitForEndOfFrame();

        if (!hold)
        {
            this.isFading = false;
        }

        // The stored callback is cleared when it belongs to this routine and is then invoked. This
        // happens after isFading is updated, so a callback that starts a new fade begins from a
        // settled state.
        if (this.lastOnComplete != null)
        {
            if (this.lastOnComplete == onComplete)
            {
                this.lastOnComplete = null;
            }

            onComplete();
        }
    }
}
