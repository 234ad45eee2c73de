// Stand-in for the Unity engine: AudioMixerGroup, only a type for AudioSource.outputAudioMixerGroup.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
