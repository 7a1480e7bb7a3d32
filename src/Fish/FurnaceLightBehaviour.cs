/*
 * Makes a 2D light flicker around the intensity it had in Awake. At random intervals it picks a
 * new target between the minimum and maximum ratios of that intensity. Each frame the light eases
 * a tenth of the way towards the target.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class FurnaceLightBehaviour : MonoBehaviour
{
    public float MaximumLightRatio = 1.5f;
    public float MinimumLightRatio = 0.5f;
    public float MaximumInterval = 0.75f;
    public float MinimumInterval = 0.25f;

    private Light2D targetLight;
    private float targetIntensity;
    private float initialIntensity;
    private float lastIntensityTime;
    private float nextInterval;

    private void Awake()
    {
        targetLight = GetComponent<Light2D>();
        initialIntensity = targetLight.intensity;
        GenerateNewIntensity();
    }

    private void Update()
    {
        if (Time.time - lastIntensityTime >= nextInterval)
        {
            GenerateNewIntensity();
        }

        // Frame-rate dependent easing: going from 1.0 towards 2.0, one frame reaches 1.1.
        targetLight.intensity = Mathf.Lerp(targetLight.intensity, targetIntensity, 0.1f);
    }

    void GenerateNewIntensity()
    {
        // With starting intensity 2 and the default ratios, targets fall between 1 and 3.
        targetIntensity = Random.Range(MinimumLightRatio, MaximumLightRatio) * initialIntensity;
        nextInterval = Random.Range(MinimumInterval, MaximumInterval);
        lastIntensityTime = Time.time;
    }
}
