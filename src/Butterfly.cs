/*
 * Flies a clickable sprite through a list of waypoints with sway and occasional loops, then sends
 * it offscreen and destroys it. Awake adds the instance to the environment manager's Butterflies
 * list, and Remove takes it out again before destroying. Initialize must be called after
 * instantiation: it copies the route and starts ExecutePath, which runs MoveToTarget once per leg
 * with a random pause between legs. A small random roll makes the butterfly elite, which enlarges
 * and tints it and, when clicked, adds to a saved collection count shown as floating text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UIElements;

public class Butterfly : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 2f;
    public float arrivalThreshold = 0.1f;
    /// <summary>
    /// x and y are the lower and upper bounds, in seconds, of the random pause after each waypoint.
    /// </summary>
    public Vector2 pauseTimeRange = new Vector2(1f, 3f);

    private List<Transform> path = new List<Transform>();
    private Vector2 offscreenDirection;
    private float offscreenDistance;
    /// <summary>
    /// Stays white unless SetToElite replaces it, and colours the click particles and floating
    /// text.
    /// </summary>
    private Color tintColour = Color.white;

    public bool IsElite;

    SpriteRenderer spriteRenderer;
    UnityEngine.Experimental.Rendering.Universal.Light2D light2D;

    EnvironmentManager environmentManager;

    /// <summary>
    /// Compared against Random.value, which lies in 0..1, so roughly 3 butterflies in 100 become
    /// elite.
    /// </summary>
    const float ELITE_CHANCE = 0.03f;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        light2D = GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>();
        environmentManager = Manager.Get<EnvironmentManager>();
        // Remove undoes this registration, both on click and at the end of the flight.
        environmentManager.Butterflies.Add(this);
    }

    public void Initialize(List<Transform> targetPath, Vector2 offscreenDir, float offscreenDist)
    {
        // Copied so later changes to the caller's list do not alter the route being flown.
        path = new List<Transform>(targetPath);
        offscreenDirection = offscreenDir;
        offscreenDistance = offscreenDist;
        // StartCoroutine runs the first movement step immediately, before the elite roll;
        // SetToElite then multiplies the whole scale, so the x sign used for facing is kept.
        StartCoroutine(ExecutePath());

        var rand = Random.value;
        if (rand < ELITE_CHANCE)
        {
            SetToElite();
        }
    }

    public void OnClicked()
    {
        // Destroy with no delay takes effect at the end of the frame, so this transform can still
        // be used below.
        Remove();
        var particles = Manager.Get<ResourcesManager>().GetParticleSystem("TalentRerollEffect");
        particles.startColor = tintColour;
        // Parenting to the butterfly and zeroing localPosition places the effect on it;
        // re-parenting to the butterfly's parent keeps that world position, so the effect is not
        // destroyed with the butterfly.
        particles.transform.SetParent(this.transform);
        particles.transform.localPosition = Vector3.zero;
        particles.transform.SetParent(this.transform.parent);
        // Elite butterflies are drawn at double scale, so their burst is full size and the normal
        // burst is halved.
        particles.transform.localScale = IsElite ? Vector3.one : (Vector3.one * 0.5f);
        particles.GetComponent<Renderer>().sortingLayerID = SortingLayer.NameToID("ScreenParticles");

        if (IsElite)
        {
            SaveManager.AddButterfliesCollected(1);

            var floatingTextPanel = Manager.Get<UIManager>().GetPanel<FloatingTextPanel>();
            // Halfway between 16 and 40, which is always 28.
            var fontSize = Mathf.Lerp(16, 40, 0.5f);
            var collected = SaveManager.GetButterfliesCollected();
            // Up to ten the text reads as progress, for example 7/10; from 11 on only the count is
            // shown, for example 12.
            var message = collected <= 10 ? $"{collected.ToString()}/{10.ToString()}" : $"{collected.ToString()}"; 
            floatingTextPanel.ShowAnimatedFloatingTextAtLocation(message, fontSize, transform.position, 1.6f, tintColour);
        }
    }

    /// <summary>
    /// The list removal happens at once even when destruction is delayed, so a butterfly in its
    /// final seconds is no longer counted.
    /// </summary>
    void Remove(float delay = 0)
    {
        environmentManager.Butterflies.Remove(this);
        Destroy(gameObject, delay);
    }

    void SetToElite()
    {
        // Doubles whatever scale is current, including a negative x used for facing.
        transform.localScale *= 2f;
        IsElite = true;

        // Change sprite and light colours.
        var colour = ColourManager.GetRandomBrightColor();
        spriteRenderer.color = colour;
        light2D.color = colour;
        tintColour = colour;

        // Reach and brightness grow on top of the values the light started with.
        light2D.pointLightOuterRadius += 0.5f;
        light2D.pointLightInnerRadius += 0.25f;
        light2D.intensity *= 1.5f;
    }

    IEnumerator ExecutePath()
    {
        foreach (var target in path)
        {
            // Waiting on MoveToTarget means each pause starts only after arrival or the movement
            // timeout.
            yield return StartCoroutine(MoveToTarget(target.position));

            // Wait for a random time between visiting each point.
            var randomTime = Random.Range(pauseTimeRange.x, pauseTimeRange.y);
            yield return new WaitForSeconds(randomTime);
        }

        // The exit point is measured from where the butterfly stopped; for example direction (3,4)
        // normalizes to (0.6,0.8), and distance 10 puts the target 6 right and 8 up.
        var offscreenTarget = (Vector2)transform.position + offscreenDirection.normalized * offscreenDistance;
        yield return StartCoroutine(MoveToTarget(offscreenTarget));
        // The object keeps existing for two more seconds but is already out of the Butterflies
        // list.
        Remove(2f);
    }

    /// <summary>
    /// Each frame an ideal base point advances from start towards targetPos by the distance
    /// travelled so far; a perpendicular sine sway and, on some legs, a circular loop are added to
    /// it, and the real position moves at most moveSpeed*deltaTime towards that offset point.
    /// Because the real position only chases the offset point, arrival is judged against targetPos
    /// itself.
    /// </summary>
    IEnumerator MoveToTarget(Vector2 targetPos)
    {
        float swayAmplitude = 0.1f;
        float swayFrequency = 2f;
        float loopChance = 0.2f;
        float loopRadius = 1.5f;
        float loopStartPercent = 0.4f;
        float loopEndPercent = 0.6f;

        // After this many seconds the coroutine returns early, and ExecutePath carries on with its
        // pause and next waypoint.
        float maxTravelTime = 20f;

        Vector2 start = transform.position;
        Vector2 direction = (targetPos - start).normalized;
        float totalDistance = Vector2.Distance(start, targetPos);
        float traveled = 0f;
        float t = 0f;
        float timer = 0f;

        // Rolled once per leg, so about one leg in five includes a loop.
        bool doLoop = Random.value < loopChance;

        while (Vector2.Distance(transform.position, targetPos) > arrivalThreshold)
        {
            // If the butterfly hasn't reached destination after some time, then this implies there was probably a math error.
            // Skip to the next target so the butterfly can carry on moving.
            if (timer > maxTravelTime)
            {
                Debug.Log("Butterfly timed out. Skipping to next target.");
                yield break;
            }

            // traveled grows by a full step each frame even when the real move is shorter, so this
            // base point can reach targetPos first; MoveTowards clamps it there.
            Vector2 basePos = Vector2.MoveTowards(start, targetPos, traveled);

            // Sway is up to 0.1 units either side of the straight line, with phase t*2 radians, so
            // one full wiggle takes about 3.14 seconds.
            Vector2 sway = Vector2.Perpendicular(direction) * Mathf.Sin(t * swayFrequency) * swayAmplitude;
            Vector2 loopOffset = Vector2.zero;

            float normalizedTravel = traveled / totalDistance;
            // Loops only happen between 40% and 60% of the leg; with angle t*2π the circle turns
            // once per second.
            if (doLoop && normalizedTravel > loopStartPercent && normalizedTravel < loopEndPercent)
            {
                float angle = t * Mathf.PI * 2f;
                // Strength falls from 0.6 to 0.4 across that window; at 50% the offset radius is
                // 1.5*0.5 = 0.75.
                float loopStrength = (1f - normalizedTravel);
                loopOffset = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * loopRadius * loopStrength;
            }

            Vector2 targetOffsetPos = basePos + sway + loopOffset;

            float fixedStep = moveSpeed * Time.deltaTime;
            Vector2 newPos = Vector2.MoveTowards(transform.position, targetOffsetPos, fixedStep);

            // Force exact y and x target moves on final stage to avoid floating point precision issues.
            if (Vector2.Distance(transform.position, targetPos) < (fixedStep * 1.5f))
            {
                // Within one and a half steps of the goal, sway and loop are dropped and the
                // butterfly heads straight for targetPos, letting the distance check fall under
                // arrivalThreshold.
                newPos = Vector2.MoveTowards(transform.position, targetPos, fixedStep);
            }
            var myPos = (Vector2)transform.position;
            transform.position = newPos;

            // Flip sprite as necessary.
            Vector2 moveDir = newPos - myPos;
            // With no horizontal movement the last facing is kept.
            if (moveDir.x != 0)
            {
                Vector3 localScale = transform.localScale;
                // Facing follows the sign of the x movement while the size keeps its magnitude.
                localScale.x = Mathf.Sign(moveDir.x) * Mathf.Abs(localScale.x);
                transform.localScale = localScale;
            }

            traveled += fixedStep;
            t += Time.deltaTime;
            timer += Time.deltaTime;

            yield return null;
        }
    }
}
