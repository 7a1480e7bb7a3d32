// Stand-in for InControl.OneAxisInputControl, InputControl and TwoAxisInputControl (InControl): one control of a device.
using UnityEngine;

namespace InControl
{
    public class OneAxisInputControl
    {
        private float value, lastValue;
        private int changedFrame = -1;

        public virtual float Value => value;
        public virtual bool IsPressed => value > 0.5f;
        public virtual bool WasPressed => IsPressed && lastValue <= 0.5f && changedFrame == Time.frameCount;
        internal bool HasChanged => changedFrame == Time.frameCount;

        // How a host or test drives an attached device's control: the new value counts from this frame.
        public void UpdateWithValue(float value)
        {
            if (value == this.value) return;
            lastValue = this.value;
            this.value = value;
            changedFrame = Engine.inFrame ? Time.frameCount : Time.frameCount + 1; // between frames: as Input.SetKey, from the next frame
        }
    }

    public class InputControl : OneAxisInputControl { }

    public class TwoAxisInputControl
    {
        internal InputControl[] parts;

        public bool HasChanged => System.Array.Exists(parts, p => p.HasChanged);
    }
}
