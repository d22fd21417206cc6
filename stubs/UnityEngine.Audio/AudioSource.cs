// Stand-in for Unity's audio: AudioSource, which "plays" a clip by printing its name.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                Debug.Log("Playing " + clip.name);
            }
        }
    }
}
