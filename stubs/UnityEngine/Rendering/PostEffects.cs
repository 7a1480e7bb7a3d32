// Stand-in for URP's volume overrides Bloom, ChromaticAberration, FilmGrain and ColorAdjustments
// (UnityEngine.Rendering.Universal): switched with active; ColorAdjustments holds contrast, hue shift and saturation
// in Unity's ranges.
namespace UnityEngine.Rendering.Universal
{
    public sealed class Bloom : VolumeComponent { }

    public sealed class ChromaticAberration : VolumeComponent { }

    public sealed class FilmGrain : VolumeComponent { }

    public sealed class ColorAdjustments : VolumeComponent
    {
        public ClampedFloatParameter contrast = new ClampedFloatParameter(0f, -100f, 100f);
        public ClampedFloatParameter hueShift = new ClampedFloatParameter(0f, -180f, 180f);
        public ClampedFloatParameter saturation = new ClampedFloatParameter(0f, -100f, 100f);
    }
}
