// Stand-in for Unity's ParticleSystem: no particles; a played system counts as playing until its duration
// (1 s of scaled time by default) has passed or it is stopped. Its modules write through to the system.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        float startedAt;
        /// <summary>
        /// In Unity, new systems default to 5 s and loop, so they stay playing until stopped. Here
        /// every played system stops counting as playing after duration, and nothing sets duration.
        /// </summary>
        float duration = 1f;
        MinMaxGradient startColor = Color.white;
        MinMaxCurve startLifetime = 5f, startSpeed = 5f, gravityModifier = 0f, rateOverTime = 10f;
        float shapeRadius = 1f, shapeAngle = 25f;

        public bool isPlaying { get { return playing && Time.time - startedAt < duration; } }

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>A system already playing goes on; a stopped one starts again.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.isPlaying) continue;
                ps.playing = true;
                ps.startedAt = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren)) ps.playing = false;
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren && gameObject.activeInHierarchy ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
            public MinMaxCurve gravityModifier { get { return ps.gravityModifier; } set { ps.gravityModifier = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

            public float radius { get { return ps.shapeRadius; } set { ps.shapeRadius = value; } }
            public float angle { get { return ps.shapeAngle; } set { ps.shapeAngle = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxCurve rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
