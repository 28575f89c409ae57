// Stand-in for Unity's ParticleSystem: no particles, only its playing state and main-module data.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        float duration = 5, sizeX = 1, sizeY = 1, sizeZ = 1;
        bool size3D;

        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);

        public void Play(bool withChildren = true) { Each(withChildren, p => p.playing = true); }
        public void Stop(bool withChildren = true) { Each(withChildren, p => p.playing = false); }
        public void Pause(bool withChildren = true) { Each(withChildren, p => p.playing = false); }
        void Each(bool withChildren, Action<ParticleSystem> f)
        {
            if (!withChildren) f(this);
            else foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) f(p);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; }
            /// <summary>
            /// These setters discard the value and have no getters, unlike Unity, which stores it
            /// in the main module.
            /// </summary>
            public MinMaxGradient startColor { set { } }
            public MinMaxCurve startRotationY { set { } }
            public bool startSize3D { get => ps.size3D; set => ps.size3D = value; }
            public float startSizeMultiplier { set => ps.sizeX = value; }
            public float startSizeXMultiplier { get => ps.sizeX; set => ps.sizeX = value; }
            public float startSizeYMultiplier { get => ps.sizeY; set => ps.sizeY = value; }
            public float startSizeZMultiplier { get => ps.sizeZ; set => ps.sizeZ = value; }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { }
        }
    }
}
