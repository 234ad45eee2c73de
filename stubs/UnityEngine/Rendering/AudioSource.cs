// Stand-in for the Unity engine: AudioSource; a clip "plays" until its length has passed in unscaled time, or while looping.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool _Playing;
        float _Start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float spatialBlend { get; set; }

        public bool isPlaying
        {
            get { return _Playing && clip != null && (loop || Time.unscaledTime - _Start < clip.length); }
        }

        public void Play()
        {
            _Playing = true;
            _Start = Time.unscaledTime;
        }

        public void Stop() { _Playing = false; }
    }
}
