/*
 * Shows short-lived world-positioned text, mainly damage numbers, using a ring of 128 text objects
 * created in Awake. Damage events from the combat manager are filtered by save settings, sized by
 * damage and colored by crit. Each text is then placed with a small random offset and animated: it
 * scales up from zero, floats upward and fades near the end. A timed event deactivates each text
 * after its duration. The ring index wraps, so the 129th request reuses the first instance whether
 * or not it is still on screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FloatingTextPanel : Panel
{
    public bool ShowTextOnClick = false;

    public TMP_Text FloatingTextPrefab;
    private const int FLOATING_TEXT_POOL_SIZE = 128;
    private List<TMP_Text> floatingTextPool = new List<TMP_Text>();
    private int nextFloatingTextIndex = 0;

    private GameEventsManager gameEventsManager;

    public override bool ShownByDefault => true;

    private CombatManager combatManager;

    public const float MIN_TEXT_SIZE = 16.0f;
    public const float MAX_TEXT_SIZE = 40.0f;
    public const float FLOATING_TEXT_DURATION = 0.8f;

    private ColourManager colourManager;

    protected override void Awake()
    {
        base.Awake();

        gameEventsManager = Manager.Get<GameEventsManager>();
        colourManager = Manager.Get<ColourManager>();

        // The pool instances are parented under this panel and start inactive, so nothing is
        // instantiated when damage occurs.
        for (int i = 0; i < FLOATING_TEXT_POOL_SIZE; ++i)
        {
            TMP_Text text_instance = Instantiate(FloatingTextPrefab, transform);
            text_instance.gameObject.SetActive(false);
            floatingTextPool.Add(text_instance);
        }

        combatManager = Manager.Get<CombatManager>();
        combatManager.OnDamageDealtAtLocation.AddListener(OnDamageDealtAtLocation);
    }

    private void OnDamageDealtAtLocation(int damage, Vector2 location, bool is_crit)
    {
        if (!SaveManager.GetDamageNumbersEnabled())
        {
            return;
        }

        // Zero or negative damage produces no text.
        if (damage <= 0)
        {
            return;
        }

        Color colour = colourManager.GetNiceWhiteColour();
        string damage_text = damage.ToString();
        // Lerp clamps its factor to 0–1, so damage 25 gives 16 + 0.25 × 24 = 22 and any damage of
        // 100 or more gives 40. The result is then scaled by the player's size setting.
        float damage_ratio = damage / 100.0f;
        float text_size = Mathf.Lerp(MIN_TEXT_SIZE, MAX_TEXT_SIZE, damage_ratio) * SaveManager.GetDamageNumberSize();
        if (is_crit)
        {
            colour = colourManager.GetGeneralAbilityColour();
            damage_text += "!";
        }

        // The random offset lies within a circle of radius 0.25 world units, and the italic tags
        // rely on rich text.
        ShowAnimatedFloatingTextAtLocation("<i>" + damage_text + "</i>", text_size, location + UnityEngine.Random.insideUnitCircle * 0.25f, FLOATING_TEXT_DURATION, colour);
    }

    private void AddFadeTween(TMP_Text text_instance, float duration, float delay)
    {
        // The fade is started by a timed event after the delay rather than by a tween delay, with
        // the closure holding the text instance.
        gameEventsManager.AddTimedEvent(delay).OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event) {
            text_instance.DOFade(0.0f, duration);
        });
    }
    private Tween AddScaleTween(TMP_Text text_instance, float duration)
    {
        // The scale is reset to zero so the text grows from nothing; this also clears any scale
        // left from the instance's previous use.
        text_instance.transform.localScale = Vector3.zero;
        return text_instance.transform.DOScale(1.0f, duration);
    }

    private Tween AddFloatTween(TMP_Text text_instance, float duration)
    {
        // The target is 0.5 units above the position at the moment of the call, which
        // ShowFloatingTextAtLocation has already set.
        Vector3 target_position = text_instance.transform.position + 0.5f * Vector3.up;
        return text_instance.transform.DOMove(target_position, duration);
    }

    private Tween AddJumpTween(TMP_Text text_instance, float duration)
    {
        // The target is a random 0.15–0.35 units to the left or right, reached with one jump of
        // height 0.25.
        Vector3 side = (UnityEngine.Random.value < 0.5f) ? Vector3.right : Vector3.left;
        side *= UnityEngine.Random.Range(0.15f, 0.35f);
        Vector3 target_position = text_instance.transform.position + side;
        return text_instance.transform.DOJump(target_position, 0.25f, 1, duration);
    }

    private TMP_Text GetFloatingTextInstance()
    {
        TMP_Text text_instance = floatingTextPool[nextFloatingTextIndex];
        nextFloatingTextIndex++;
        // The index wraps to 0 after the last slot, so the oldest instance is always the one
        // handed out.
        if (nextFloatingTextIndex >= FLOATING_TEXT_POOL_SIZE)
        {
            nextFloatingTextIndex = 0;
        }
        return text_instance;
    }

    protected override void Update()
    {
        if (ShowTextOnClick)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // With ShowTextOnClick enabled, the mouse position is converted through the main
                // camera so the test text appears under the cursor.
                Vector2 world_position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                ShowFloatingTextAtLocation("CLICK!", 25.0f, world_position, 2.0f, Color.white);
            }
        }
    }

    public TMP_Text ShowAnimatedFloatingTextAtLocation(string text, float font_size, Vector2 world_position, float duration, Color text_color)
    {
        TMP_Text instance = ShowFloatingTextAtLocation(text, font_size, world_position, duration, text_color);
        AddFloatTween(instance, duration);
        float fade_duration = 0.35f;
        // With the default 0.8 s duration, the fade starts at 0.45 s and ends at 0.8 s, the same
        // moment the text is deactivated.
        float fade_delay = duration - fade_duration;
        AddFadeTween(instance, fade_duration, fade_delay);
        AddScaleTween(instance, 0.25f);
        return instance;
    }

    private TMP_Text ShowFloatingTextAtLocation(string text, float font_size, Vector2 world_position, float duration, Color text_color)
    {
        Vector2 position;
        // The world point goes through the canvas camera to a screen point, then to a local point
        // in the canvas rect, and is finally mapped to world space through this panel's transform.
        Vector2 viewport_position = RectTransformUtility.WorldToScreenPoint(uiManager.Canvas.worldCamera, world_position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiManager.Canvas.transform as RectTransform, viewport_position, uiManager.Canvas.worldCamera, out position);

        TMP_Text text_instance = GetFloatingTextInstance();
        text_instance.color = text_color;
        text_instance.text = text;
        text_instance.fontSize = font_size;
        text_instance.transform.position = transform.TransformPoint(position);

        // The instance is activated only after its color, text, size and position are set.
        text_instance.gameObject.SetActive(true);

        // Each show schedules its own deactivation. A reused instance can still be switched off by
        // the timer from its earlier use.
        gameEventsManager.AddTimedEvent(duration).OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event) {
            text_instance.gameObject.SetActive(false);
        });
        return text_instance;
    }
}
