// Stand-in for Unity's ParticleSystem and its renderer: settings and the particle list are held, nothing is simulated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemRenderSpace { View = 0, World = 1, Local = 2, Facing = 3, Velocity = 4 }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
        public ParticleSystemRenderSpace alignment { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        readonly List<Particle> particles = new List<Particle>();
        bool playing = true, emitting = true;
        float playStart;
        MinMaxCurve lifetime = 5f, size = 1f;
        MinMaxGradient color = Color.white;
        int maxCount = 1000;
        float gravity, shapeRadius = 1f, length = 5f;
        bool looping = true;
        ParticleSystemSimulationSpace space;

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { constantMax = constant; }
            public float constantMax { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.length; set => ps.length = value; }
            public bool loop { get => ps.looping; set => ps.looping = value; }
            public MinMaxCurve startLifetime { get => ps.lifetime; set => ps.lifetime = value; }
            public MinMaxCurve startSize { get => ps.size; set => ps.size = value; }
            public MinMaxGradient startColor { get => ps.color; set => ps.color = value; }
            public int maxParticles { get => ps.maxCount; set => ps.maxCount = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.space; set => ps.space = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emitting; set => ps.emitting = value; }
        }

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public bool enableEmission { get => emitting; set => emitting = value; }
        public float startLifetime { get => lifetime.constantMax; set => lifetime = value; }
        public float gravityModifier { get => gravity; set => gravity = value; }
        public bool loop { get => looping; set => looping = value; }
        public ParticleSystemSimulationSpace simulationSpace { get => space; set => space = value; }

        // A looping system plays until stopped; a one-shot one for its duration.
        public bool isPlaying => playing && (looping || Time.time - playStart < length);

        public bool IsAlive() { return isPlaying || particles.Count > 0; }

        public void Play()
        {
            if (!isPlaying)
            {
                playStart = Time.time;
            }
            playing = true;
        }

        public void Stop() { playing = false; }
        public void Clear() { particles.Clear(); }
        /// <summary>
        /// Simulate does nothing in this stub, so particles never move, age or spawn; Unity
        /// advances the system by t seconds.
        /// </summary>
        public void Simulate(float t) { }

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            for (int i = 0; i < size && i < buffer.Length && i < maxCount; i++)
            {
                particles.Add(buffer[i]);
            }
        }
    }
}
