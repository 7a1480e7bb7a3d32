/*
 * Re-parents nothing but repeatedly moves its transform to the first, or with ForceToLast the
 * last, sibling position. Instances are staggered so each acts on one frame in ten.
 */
using UnityEngine;

public class ForceToFirstChild : Stub
{
    private int frameModulusForUpdate;

    /// <summary>
    /// Shared across instances. Each Awake takes the next value, so the fourteenth instance gets 13
    /// % 10 = 3.
    /// </summary>
    private static int nextFrameModulasForUpdate;

    private const int MAX_MODULUS_FOR_UPDATE = 10;

    public bool ForceToLast;

    protected override void Awake()
    {
        frameModulusForUpdate = nextFrameModulasForUpdate % MAX_MODULUS_FOR_UPDATE;

        nextFrameModulasForUpdate++;
    }

    private void Update()
    {
        // Runs only when the frame count's remainder matches this instance's slot, spreading
        // reorders across ten frames.
        if(Time.frameCount % MAX_MODULUS_FOR_UPDATE == frameModulusForUpdate)
        {
            if (ForceToLast)
            {
                transform.SetAsLastSibling();
                return;
            }

            transform.SetAsFirstSibling();
        }
    }
}
