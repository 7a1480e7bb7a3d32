// Stand-in for UnityEngine.ParticleSystem (Unity particles): holds the settings the code changes (the main and shape
// module structs write through to the system, as in Unity; the rest read Unity's defaults) and a playing flag; no
// particles are simulated, so GetParticles gives 0.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool loop = true;
        [SerializeField] private float mainDuration = 5f, mainStartSize = 1f, shapeRadius = 1f;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public int GetParticles(Particle[] particles) => 0;

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get => system.mainDuration; set => system.mainDuration = value; }
            public float startSizeMultiplier { get => system.mainStartSize; set => system.mainStartSize = value; }
            /// <summary>
            /// These three are fixed at Unity's defaults and have no setter, whereas Unity allows
            /// them to be set.
            /// </summary>
            public int maxParticles => 1000;
            public ParticleSystemSimulationSpace simulationSpace => ParticleSystemSimulationSpace.Local;
            public MinMaxCurve startLifetime => new MinMaxCurve(5f);
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }

            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
        }

        public struct MinMaxCurve
        {
            public float constantMax;
            public MinMaxCurve(float constant) { constantMax = constant; }
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
        }
    }

    public enum ParticleSystemSimulationSpace { Local, World, Custom }
}
