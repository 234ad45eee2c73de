// Stand-in for the Unity engine: ParticleSystem, which keeps its play state; nothing is emitted.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float _Duration = 5f;
        bool _Loop = true;
        // Plays on awake, as Unity's default: the clock starts when first asked.
        bool _Playing = true;
        float _Start = float.NaN;

        /// <summary>Main settings; the setters write through to the system, as in Unity.</summary>
        public struct MainModule
        {
            readonly ParticleSystem _System;
            internal MainModule(ParticleSystem system) { _System = system; }
            public float duration { get { return _System._Duration; } set { _System._Duration = value; } }
            public bool loop { get { return _System._Loop; } set { _System._Loop = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public void Play()
        {
            _Playing = true;
            _Start = Time.time;
        }

        public void Stop() { _Playing = false; }

        /// <summary>Alive while playing: a looping system until stopped, otherwise until its duration has passed.</summary>
        public bool IsAlive(bool withChildren)
        {
            if (!withChildren) return Alive();
            foreach (var system in GetComponentsInChildren<ParticleSystem>())
                if (system.Alive()) return true;
            return false;
        }

        bool Alive()
        {
            if (!_Playing) return false;
            if (float.IsNaN(_Start)) _Start = Time.time;
            return _Loop || Time.time - _Start < _Duration;
        }
    }
}
