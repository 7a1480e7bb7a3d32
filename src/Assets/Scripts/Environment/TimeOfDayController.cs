/*
 * Fades a set of 2D lights and FX sprites between their authored levels and zero, either at once
 * or through DOTween tweens over a duration. Initialise records each light's intensity and each
 * sprite's alpha one time, and every public method calls it first, so the record exists even when
 * a method runs before Awake. The stored lists match Lights and FXSprites index by index. Each
 * timed fade first snaps to the opposite extreme, so it always runs from full to zero or from zero
 * to full.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;

public class TimeOfDayController : MonoBehaviour
{
    public List<Light2D> Lights = new List<Light2D>();

    public List<SpriteRenderer> FXSprites = new List<SpriteRenderer>();
    bool initialised;
    /// <summary>
    /// Holds the authored intensity for Lights at the same index, read back by EnableInstant and
    /// BeginEnable.
    /// </summary>
    List<float> lightIntensities = new List<float>();

    List<float> spriteAlphas = new List<float>();

    void Awake()
    {
        Initialise();
    }

    void Initialise()
    {
        // Recording again after a fade would store dimmed values as the authored ones, so the
        // snapshot is taken only once.
        if (initialised)
            return;

        for (int i = 0; i < Lights.Count; i++)
        {
            lightIntensities.Add(Lights[i].intensity);
        }

        for (int i = 0; i < FXSprites.Count; i++)
        {
            spriteAlphas.Add(FXSprites[i].color.a);
        }

        initialised = true;
    }

    public void BeginDisable(float duration)
    {
        Initialise();
        // Starts from full brightness, so the fade to zero covers the whole range even if an
        // earlier fade left things dimmed.
        EnableInstant();

        for (int i = 0; i < Lights.Count; i++)
        {
            Lights[i].DOIntensity(0, duration);
        }

        for (int i = 0; i < FXSprites.Count; i++)
        {
            FXSprites[i].DOFade(0, duration);
        }
    }

    public void BeginEnable(float duration)
    {
        Initialise();
        // Starts from zero, so the fade rises from darkness to the recorded levels.
        DisableInstant();

        for (int i = 0; i < Lights.Count; i++)
        {
            Lights[i].DOIntensity(lightIntensities[i], duration);
        }

        for (int i = 0; i < FXSprites.Count; i++)
        {
            FXSprites[i].DOFade(spriteAlphas[i], duration);
        }
    }

    public void EnableInstant()
    {
        Initialise();
        
        for (int i = 0; i < Lights.Count; i++)
        {
            Lights[i].intensity = lightIntensities[i];
        }

        for (int i = 0; i < FXSprites.Count; i++)
        {
            // Color is a struct, so it is copied, its alpha changed and then written back to the
            // renderer.
            Color color = FXSprites[i].color;
            color.a = spriteAlphas[i];
            FXSprites[i].color = color;
        }
    }

    public void DisableInstant()
    {
        Initialise();
        
        for (int i = 0; i < Lights.Count; i++)
        {
            Lights[i].intensity = 0;
        }

        for (int i = 0; i < FXSprites.Count; i++)
        {
            Color color = FXSprites[i].color;
            color.a = 0;
            FXSprites[i].color = color;
        }
    }
}
