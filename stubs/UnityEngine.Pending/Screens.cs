// Stand-in for Unity's AudioSource.PlayOneShot(AudioClip, float volumeScale), pending in stubs/UnityEngine
// (GameSoundManager calls it; the game's build needs it before the out-game screens compile).
// An extension method so that stubs/UnityEngine/Audio.cs stays untouched; fold it into AudioSource there.
namespace UnityEngine
{
    public static class PendingAudioSourceExtensions
    {
        public static void PlayOneShot(this AudioSource source, AudioClip clip, float volumeScale)
        {
            source.PlayOneShot(clip);
        }
    }
}

