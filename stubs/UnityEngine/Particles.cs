// Stand-in for the Unity engine (not Unity's code): particle systems as data. Play/Stop/Emit
// keep the state; emitted particles start at the system's origin (positions are local), move by
// their velocity and die when their lifetime runs out;
// nothing is drawn, and nothing is emitted but by Emit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float lifetime, startLifetime;
        }

        internal static readonly List<ParticleSystem> all = new List<ParticleSystem>();
        readonly List<Particle> particles = new List<Particle>();
        internal override void OnAdded() => all.Add(this);

        internal static void Age(float dt)
        {
            all.RemoveAll(p => p.destroyed);
            foreach (ParticleSystem ps in all)
            {
                for (int i = 0; i < ps.particles.Count; i++)
                {
                    Particle p = ps.particles[i];
                    p.lifetime -= dt;
                    p.position += p.velocity * dt;
                    ps.particles[i] = p;
                }
                ps.particles.RemoveAll(p => p.lifetime <= 0f);
            }
        }
        public bool loop = true, enableEmission = true;
        public float duration = 5f, startDelay, startLifetime = 5f;
        public bool isPlaying { get; private set; }
        public int particleCount => particles.Count;
        /// <summary>How many times Simulate ran (kept for the host).</summary>
        public int simulateCount { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() => particles.Clear();
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
                particles.Add(new Particle { position = Vector3.zero, lifetime = startLifetime, startLifetime = startLifetime });
        }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) particles.Clear();
            simulateCount++;
        }
        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Count);
            for (int i = 0; i < n; i++) into[i] = particles[i];
            return n;
        }
        public void SetParticles(Particle[] from, int size)
        {
            particles.Clear();
            particles.AddRange(from.Take(size).Where(p => p.lifetime > 0f));
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2f;
    }

    /// <summary>The legacy emitter: a flag that says whether it emits.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }
}
