/*
 * Types a TextMeshPro string one character at a time, playing a key sound per letter. Awake takes
 * the editor text as FullText and clears the mesh. TypeText precomputes a delay for each letter
 * and returns their total so callers can wait that long, then runs a coroutine that appends the
 * letters. Cancel stops typing, and ImmediatelyShowText writes the full string at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;

/**
 *  Used for text that types onto a result page.
 *  When the result page first appears, the typening is delayed so that it can animate.
 */
public class TypewrittenText : MonoBehaviour
{
    public float LetterDuration = 0.08f;
    public float MaxRandomDurationModifier = 0.02f;

    protected TextMeshPro textMesh;
    protected Coroutine routine;
    protected float[] letterDurations;
    protected string fullText;

    public string FullText
    {
        get { return fullText; }
        set
        {
            // Setting new text stops any typing but leaves what is already shown. The new text
            // appears only on a later TypeText or ImmediatelyShowText.
            Cancel();
            fullText = value;
        }
    }

    void Awake()
    {
        textMesh = GetComponent<TextMeshPro>();
        fullText = textMesh.text;
        textMesh.text = string.Empty;
    }

    [ContextMenu("Type Text")]
    public float TypeText(float delay = 0.0f)
    {
        float duration = 0.0f;
        letterDurations = new float[FullText.Length];
        for (int i = 0; i < letterDurations.Length; i++)
        {
            // Each letter takes LetterDuration plus up to plus or minus MaxRandomDurationModifier.
            // With the defaults that is 0.06 to 0.10 s, so a 10-letter string returns about 0.8 s.
            // The returned total excludes the start delay.
            float modifiedDuration = LetterDuration + UnityEngine.Random.Range(-1f, 1f) * MaxRandomDurationModifier;
            letterDurations[i] = modifiedDuration;
            duration += modifiedDuration;
        }
        // A typing routine still running is stopped so only the new text is typed.
        Cancel(true);
        routine = StartCoroutine(TypeRoutine(delay));
        return duration;
    }

    protected IEnumerator TypeRoutine(float delay)
    {
        char[] characters = FullText.ToCharArray();
        if (delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }
        for (int i = 0; i < characters.Length; i++)
        {
            textMesh.text += characters[i];
            PlaySound();
            // Index i lines up with letterDurations, which TypeText sized from the same FullText
            // before starting this routine.
            yield return new WaitForSeconds(letterDurations[i]);
        }

        routine = null;
    }

    public void Cancel(bool clearText = false)
    {
        if (routine != null)
        {
            StopCoroutine(routine);
        }
        if (clearText)
        {
            textMesh.text = string.Empty;
        }
    }

    public void ImmediatelyShowText()
    {
        Cancel();
        textMesh.text = FullText;
    }

    public void PlaySound()
    {
        MasterAudio.PlaySound3DAtTransformAndForget("TypewriterKey", transform);
    }

}
