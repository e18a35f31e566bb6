// Stand-in for UnityEngine.ParticleSystem, its modules and value types: nothing is simulated or
// drawn, but the system keeps its settings and play state, and the particles it is given (Emit,
// SetParticles) are kept and handed back by GetParticles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12, Rectangle = 18 }
    public enum ParticleSystemMeshShapeType { Vertex, Edge, Triangle }

    public sealed class ParticleSystem : Component
    {
        // Settings of all modules, shared by the module structs handed out.
        internal sealed class Settings
        {
            public float duration = 5f;
            public bool loop = true;
            public int maxParticles = 1000;
            public MinMaxCurve startLifetime = 5f, startSpeed = 5f;
            public MinMaxGradient startColor = Color.white;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
            public Burst[] bursts = new Burst[0];
            public bool shapeEnabled = true, useMeshColors = true, useMeshMaterialIndex;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float radius = 1f, angle = 25f, arc = 360f, normalOffset, randomDirectionAmount;
            public int meshMaterialIndex;
            public Vector3 scale = Vector3.one;
            public Mesh mesh;
            public MeshRenderer meshRenderer;
            public SkinnedMeshRenderer skinnedMeshRenderer;
            public float startDelay;
            public MinMaxCurve forceX, forceY, forceZ, velocityX, velocityY, velocityZ;
        }

        readonly Settings mSettings = new Settings();
        readonly List<Particle> mParticles = new List<Particle>();
        bool mPlaying, mPaused;
        float mPlayStart, mPausedAt;

        public MainModule main => new MainModule(mSettings);
        public EmissionModule emission => new EmissionModule(mSettings);
        public ShapeModule shape => new ShapeModule(mSettings);
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule(mSettings);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(mSettings);

        float Elapsed => mPaused ? mPausedAt : Time.time - mPlayStart;

        // A system that does not loop stops once its duration is over and its last particle is gone.
        public bool isPlaying => mPlaying && !mPaused && (mSettings.loop || Elapsed < mSettings.startDelay + mSettings.duration + mSettings.startLifetime.constantMax);
        public bool isStopped => !isPlaying && !mPaused;
        public int particleCount => mParticles.Count;

        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (ps.mPaused) { ps.mPlayStart = Time.time - ps.mPausedAt; ps.mPaused = false; continue; }
                if (ps.isPlaying) continue;
                ps.mPlaying = true;
                ps.mPlayStart = Time.time;
            }
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) ps.mPlaying = ps.mPaused = false;
        }

        public void Pause() => Pause(true);

        public void Pause(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (!ps.mPlaying || ps.mPaused) continue;
                ps.mPausedAt = ps.Elapsed;
                ps.mPaused = true;
            }
        }

        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { foreach (var ps in Systems(withChildren)) ps.mParticles.Clear(); }

        public void Emit(int count)
        {
            for (int i = 0; i < count && mParticles.Count < mSettings.maxParticles; i++)
            {
                float life = mSettings.startLifetime.constant;
                mParticles.Add(new Particle
                {
                    position = transform != null ? transform.position : Vector3.zero, velocity = Vector3.up * mSettings.startSpeed.constant,
                    startLifetime = life, remainingLifetime = life
                });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, mParticles.Count);
            mParticles.CopyTo(0, particles, 0, n);
            return n;
        }

        // As in the engine, a particle handed back with no lifetime left is gone.
        public void SetParticles(Particle[] particles, int size)
        {
            mParticles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++)
                if (particles[i].remainingLifetime > 0f) mParticles.Add(particles[i]);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public float angularVelocity { get; set; }
        }

        public struct MinMaxCurve
        {
            internal float constant => constantMax;
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public MinMaxCurve(float constant) : this() { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { constantMin = min; constantMax = max; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color) : this() { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Burst
        {
            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public short minCount => (short)count.constantMin;
            public short maxCount => (short)count.constantMax;
        }

        public struct MainModule
        {
            readonly Settings s;
            internal MainModule(Settings s) { this.s = s; }

            public float duration { get => s.duration; set => s.duration = value; }
            public bool loop { get => s.loop; set => s.loop = value; }
            public MinMaxCurve startDelay { get => s.startDelay; set => s.startDelay = value.constant; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
            public MinMaxCurve startSpeed { get => s.startSpeed; set => s.startSpeed = value; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public int maxParticles { get => s.maxParticles; set => s.maxParticles = value; }
        }

        public struct EmissionModule
        {
            readonly Settings s;
            internal EmissionModule(Settings s) { this.s = s; }

            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
            public MinMaxCurve rate { get => s.rateOverTime; set => s.rateOverTime = value; }
            public int burstCount => s.bursts.Length;

            public int GetBursts(Burst[] bursts)
            {
                int n = Math.Min(bursts.Length, s.bursts.Length);
                Array.Copy(s.bursts, bursts, n);
                return n;
            }
        }

        public struct ShapeModule
        {
            readonly Settings s;
            internal ShapeModule(Settings s) { this.s = s; }

            public bool enabled { get => s.shapeEnabled; set => s.shapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => s.shapeType; set => s.shapeType = value; }
            public float radius { get => s.radius; set => s.radius = value; }
            public float angle { get => s.angle; set => s.angle = value; }
            public float arc { get => s.arc; set => s.arc = value; }
            public float normalOffset { get => s.normalOffset; set => s.normalOffset = value; }
            public float randomDirectionAmount { get => s.randomDirectionAmount; set => s.randomDirectionAmount = value; }
            public bool useMeshColors { get => s.useMeshColors; set => s.useMeshColors = value; }
            public bool useMeshMaterialIndex { get => s.useMeshMaterialIndex; set => s.useMeshMaterialIndex = value; }
            public int meshMaterialIndex { get => s.meshMaterialIndex; set => s.meshMaterialIndex = value; }
            public Vector3 scale { get => s.scale; set => s.scale = value; }
            public Mesh mesh { get => s.mesh; set => s.mesh = value; }
            public MeshRenderer meshRenderer { get => s.meshRenderer; set => s.meshRenderer = value; }
            public SkinnedMeshRenderer skinnedMeshRenderer { get => s.skinnedMeshRenderer; set => s.skinnedMeshRenderer = value; }
        }

        public struct ForceOverLifetimeModule
        {
            readonly Settings s;
            internal ForceOverLifetimeModule(Settings s) { this.s = s; }

            public MinMaxCurve x { get => s.forceX; set => s.forceX = value; }
            public MinMaxCurve y { get => s.forceY; set => s.forceY = value; }
            public MinMaxCurve z { get => s.forceZ; set => s.forceZ = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly Settings s;
            internal VelocityOverLifetimeModule(Settings s) { this.s = s; }

            public MinMaxCurve x { get => s.velocityX; set => s.velocityX = value; }
            public MinMaxCurve y { get => s.velocityY; set => s.velocityY = value; }
            public MinMaxCurve z { get => s.velocityZ; set => s.velocityZ = value; }
        }
    }
}
