// Stand-in for UnityEngine.Rendering.Volume, VolumeProfile, VolumeComponent, VolumeParameter<T> and
// ClampedFloatParameter (URP post-processing): a volume's profile (made on first use) keeps one override of each
// kind, made when first asked for; parameters hold their values (clamped where Unity clamps). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        private VolumeProfile profileInstance;

        public VolumeProfile profile
        {
            get
            {
                if (profileInstance == null) profileInstance = new VolumeProfile();
                return profileInstance;
            }
            set => profileInstance = value;
        }
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        private readonly List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (VolumeComponent c in components)
            {
                if (c is T found) { component = found; return true; }
            }
            component = Activator.CreateInstance<T>();
            components.Add(component);
            return true;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    public class VolumeParameter<T>
    {
        protected T stored;
        public VolumeParameter(T value) { stored = value; }
        public virtual T value { get => stored; set => stored = value; }
    }

    public class ClampedFloatParameter : VolumeParameter<float>
    {
        public float min, max;
        public ClampedFloatParameter(float value, float min, float max) : base(value) { this.min = min; this.max = max; }
        public override float value { get => stored; set => stored = Mathf.Clamp(value, min, max); }
    }
}
