// Stand-in for the Master Audio package (not the real package): it keeps volumes and names, no sound is made.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>Sound effects by name; remembers the last one asked for.</summary>
    public static class MasterAudio
    {
        public static float MasterVolumeLevel = 1f;
        public static string LastSoundPlayed;
        public static bool MixerStopped;

        /// <summary>
        /// Only the name is recorded here: the transform, volume, pitch and delay are ignored,
        /// whereas the real Master Audio uses them to play the sound.
        /// </summary>
        public static void PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            LastSoundPlayed = sType;
        }

        public static void PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            LastSoundPlayed = sType;
        }

        public static void StopMixer() { MixerStopped = true; }
    }

    /// <summary>Music playlists; FadeToVolume moves PlaylistVolume each frame.</summary>
    public class PlaylistController : MonoBehaviour
    {
        public float PlaylistVolume = 1f;
        public string CurrentPlaylistName;
        public bool IsPlaying;
        float fadeFrom, fadeTo, fadeTime, fadeElapsed = -1f;

        public void ChangePlaylist(string playlistName, bool playFirstClip = true)
        {
            CurrentPlaylistName = playlistName;
            IsPlaying = playFirstClip;
        }

        public void PlayNextSong() { IsPlaying = true; }

        public void FadeToVolume(float targetVolume, float fadeTime)
        {
            fadeFrom = PlaylistVolume; fadeTo = targetVolume; this.fadeTime = fadeTime; fadeElapsed = 0f;
            if (fadeTime <= 0f) Update();
        }

        void Update()
        {
            if (fadeElapsed < 0f) return;
            fadeElapsed += Time.deltaTime;
            float t = fadeTime > 0f ? Mathf.Clamp01(fadeElapsed / fadeTime) : 1f;
            PlaylistVolume = fadeFrom + (fadeTo - fadeFrom) * t;
            if (t >= 1f) fadeElapsed = -1f;
        }
    }
}
