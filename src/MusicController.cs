using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>Music of a scene: the playlist beside it plays at the settings volume times the faded level.</summary>
public class MusicController : MonoBehaviour
{
    protected PlaylistController playlist;
    protected float settingsVolume = 1f;
    protected float level;

    private void Awake()
    {
        playlist = GetComponent<PlaylistController>();
        playlist.PlaylistVolume = 0;
    }

    public void FadeToVolume(float level, float fadeTime)
    {
        this.level = level;
        playlist.FadeToVolume(level * settingsVolume, fadeTime);
    }

    /// <summary>With updateVolume the playlist takes the new volume at once; otherwise from the next fade.</summary>
    public void SetVolume(float volume, bool updateVolume)
    {
        settingsVolume = volume;
        if (updateVolume)
        {
            playlist.PlaylistVolume = level * settingsVolume;
        }
    }
}
