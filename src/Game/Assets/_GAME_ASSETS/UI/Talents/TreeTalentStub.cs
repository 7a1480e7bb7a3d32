/*
 * Draws one talent node of a talent tree and lets the player buy it by clicking. Refresh is the
 * main entry point. It applies the talent's style and purchase state, then sets scale and
 * position. It decides whether the node is revealed, builds the connector lines to neighbouring
 * talents once, colours them by purchase state and sets up the node's 2D light.
 * RequestRefreshForTalent can defer that work until UpdateVisiblityState finds the node on screen.
 * Each frame, Update pulses or fills the border, eases the canvas alpha toward its target and
 * steps any icon animation, but inside a run only while the node is on screen.
 */
using DG.Tweening;
using Febucci.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pointer enter and exit handle mouse hover, while select and deselect handle navigation
/// selection; both feed the hover outline through RefreshHoverOutline.
/// </summary>
public class TreeTalentStub : TalentStub, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    /// <summary>
    /// GetTalentStyle picks one of these styles. Ability talents take AbilityTalentStyle or
    /// UltimateAbilityTalentStyle whatever their rarity.
    /// </summary>
    public TalentStyle CommonTalentStyle;
    public TalentStyle RareTalentStyle;
    public TalentStyle EpicTalentStyle;
    public TalentStyle LegendaryTalentStyle;
    public TalentStyle AbilityTalentStyle;
    public TalentStyle TalentPackageTalentStyle;
    public TalentStyle PortalTalentStyle;
    public TalentStyle ClanTalentStyle;
    public TalentStyle UltimateAbilityTalentStyle;
    public TalentStyle MythicTalentStyle;

    /// <summary>
    /// Start moves this light, TalentHiddenCircle and HoverRadius under the stub's parent. They
    /// then stay active when UpdateVisiblityState turns this object off, and are not scaled by
    /// ScaleMultiplier, so RemoveLightAndDestroy has to destroy the light and circle separately.
    /// </summary>
    public Light2D TalentLight;

    
    /// <summary>
    /// At most one hover-radius tween runs at a time. FadeHoverRadius and AnimateHoverRadius return
    /// early while this is set, and their completion or kill callbacks clear it.
    /// </summary>
    private Tween hoverRadiusTween;
    /// <summary>
    /// UpdateShown only ever moves this from false to true, reporting the reveal to the talent
    /// manager at that moment.
    /// </summary>
    public bool IsRevealed = false;
    /// <summary>
    /// Invoked on every click, purchased or not, before any purchase attempt.
    /// </summary>
    public TalentEvent OnTalentClicked = new TalentEvent();

    #region Inspector
    public UnityEngine.UI.Image ConnectorPrefab;
    public UnityEngine.UI.Image PurchasedBorder;
    public UnityEngine.UI.Image HoveredOutline;
    public UnityEngine.UI.Image TalentHiddenCircle;
    public UnityEngine.UI.Image Shadow;
    public UnityEngine.UI.Image HoverRadius;
    /// <summary>
    /// Multiplies the stub and icon colours of talents that cannot yet be bought, and is the empty
    /// colour for connectors touching such talents.
    /// </summary>
    private Color unavailableForPurchaseColour = new Color(0.65f, 0.65f, 0.65f, 1f);
    /// <summary>
    /// Filled from the talent's DisplayAnimation in SetTalent. When it is not null, Update steps
    /// the icon through these frames.
    /// </summary>
    private Sprite[] animationFrameSprites;
    #endregion

    #region Internal / Cached
    private bool purchased = false;
    private bool hovered = false;
    /// <summary>
    /// Keyed by the other talent's Index. RegenerateConnections skips neighbours with a lower
    /// index, so each link is owned by its lower-indexed end and is created only once.
    /// </summary>
    public Dictionary<int, TalentConnector> ConnectorsByConnectedTalentIndex = new Dictionary<int, TalentConnector>();
    /// <summary>
    /// Makes RegenerateConnections run only on the first Refresh. It also switches
    /// RequestRefreshForTalent from an immediate refresh to a deferred one.
    /// </summary>
    private bool everRegeneratedConnections = false;
    private bool initialised = false;
    /// <summary>
    /// Talent waiting to be refreshed the next time UpdateVisiblityState sees this stub on screen.
    /// </summary>
    private Talent pendingRefreshTalent = null;


    TalentManager talentManager;
    RunManager runManager;
    ResourcesManager resourcesManager;
    RectTransform rect;
    CanvasGroup canvasGroup;
    TalentPanel talentPanel;

    /// <summary>
    /// Frame number of the last on-screen test, so IsOnScreen does the visibility check at most
    /// once per frame.
    /// </summary>
    private int lastFrameCheckedForOnScreen = -1;
    #endregion

    #region Getters
    /// <summary>
    /// Grey outside a run for unpurchased non-shop talents, dimmed when the talent cannot be bought
    /// yet, white otherwise. Shop and crafting talents are always white.
    /// </summary>
    public override Color StubColor
    {
        get 
        {
            if (runManager == null && !purchased && !IsShopTalent)
            {
                return Color.grey;
            }
            if (!AvailableForPurchase && !purchased && !IsShopTalent)
            {
                return unavailableForPurchaseColour;
            }
            return Color.white;
        }
    }

    /// <summary>
    /// Outside a run an unpurchased icon is averaged with black: a white icon becomes (0.5, 0.5,
    /// 0.5, 1), since black's alpha is 1. When it cannot be bought, the RGB is scaled by 0.65 and
    /// alpha is set to 1, e.g. (1, 0.5, 0.2) gives (0.65, 0.325, 0.13).
    /// </summary>
    public override Color IconColor
    {
        get 
        {
            if (runManager == null && !purchased)
            {
                return (Color.black + base.IconColor) / 2f;
            }
            if (!AvailableForPurchase && !purchased && !IsShopTalent)
            {
                Color colour = base.IconColor;
                return new Color(colour.r * unavailableForPurchaseColour.r,
                    colour.g * unavailableForPurchaseColour.g,
                    colour.b * unavailableForPurchaseColour.b);
            }
            return base.IconColor;
        }
    }

    /// <summary>
    /// Outside a run, any unpurchased talent counts as available. Inside a run it also needs enough
    /// talent points, as checked by RunManager.
    /// </summary>
    protected override bool Available
    {
        get 
        {
            if (runManager == null)
            {
                return !purchased;
            }
            return AvailableForPurchase && runManager.HasTalentPointsForTalent(TargetTalent);
        }
    }

    /// <summary>
    /// Unlike Available, this ignores talent points, so the pulsing border in Update can show on a
    /// talent the player cannot yet afford.
    /// </summary>
    protected bool AvailableForPurchase
    {
        get
        {
            return TargetTalent != null && TargetTalent.CanBePurchased && !purchased;
        }
    }

    public override string Reference
    {
        get
        {
            return TALENT_BUTTON_REFERENCE;
        }
    }

    /// <summary>
    /// Scale of the icon inside the node: clan 0.85, rare non-ability 0.8, else 1.
    /// </summary>
    public float IconScaleMultiplier
    {
        get
        {
            if (TargetTalent.IsClan) { return 0.85f; }
            if (TargetTalent.IsRare && !TargetTalent.IsAbilityTalent) { return 0.8f; }
            return 1f;
        }
    }

    /// <summary>
    /// The first match wins, so order matters. A rare ability talent gets 1.25 from the ability
    /// branch, and an ultimate ability gets 1.75 even if it is also rare. Refresh applies this to
    /// the whole stub's localScale.
    /// </summary>
    public float ScaleMultiplier
    {
        get
        {
            if (TargetTalent.IsMythic) { return 1.9f; }
            if (TargetTalent.IsLegendary) { return 1.75f; }
            if (TargetTalent.IsTalentPackage) { return 1.4f; }
            if (TargetTalent.IsPortal) { return 1.75f; }
            if (TargetTalent.IsClan) { return 1.5f; }

            if (TargetTalent.IsEpic) { return 1.4f; }
            if (TargetTalent.IsAbilityTalent)
            {
                if (GetIsUltimateAbility) { return 1.75f; }
                return 1.25f;
            }
            if (TargetTalent.IsRare) { return 1.25f; }
            return 1f;
        }
    }

    /// <summary>
    /// Computed from TargetTalent on first access and cached from then on.
    /// </summary>
    private bool? isUltimateAbility;
    private bool GetIsUltimateAbility
    {
        get
        {
            if (!isUltimateAbility.HasValue)
            {
                isUltimateAbility = false;
                if (TargetTalent is AbilityGainTalent aGT)
                {
                    isUltimateAbility = aGT.AbilityToGain != null && aGT.AbilityToGain.IsUltimateAbility;
                }
            }
            return isUltimateAbility.Value;
        }
    }

    private float shownRatio = 0f;
    private const float HIDDEN_ALPHA = 0.1f;
    /// <summary>
    /// Target alpha that Update eases the canvas group toward. With the helper view on, purchased
    /// talents fade to HIDDEN_ALPHA so that TalentHiddenCircle stands out.
    /// </summary>
    private float stubAlpha
    {
        get
        {
            if (talentManager == null || IsShopTalent)
            {
                return shownRatio;
            }
            if (!talentManager.TalentHelperViewEnabled)
            {
                return shownRatio;
            }
            if (!purchased)
            {
                return shownRatio;
            }
            return HIDDEN_ALPHA;
        }
    }

    bool isOnScreenThisFrame = false;
    public Vector3 ScreenRatioThisFrame;

    /// <summary>
    /// The ratio output by IsVisibleFrom is shifted by half on each axis, so a value of 0.5 becomes
    /// 0; for example (0.75, 0.5) becomes (0.25, 0). Both results are cached per frame.
    /// </summary>
    public bool IsOnScreen
    {
        get
        { 
            if (lastFrameCheckedForOnScreen != Time.frameCount)
            {
                isOnScreenThisFrame = this.rect.IsVisibleFrom(uiManager.Canvas.worldCamera, out ScreenRatioThisFrame);
                ScreenRatioThisFrame -= Vector3.one * 0.5f;
                lastFrameCheckedForOnScreen = Time.frameCount;
            }
            return isOnScreenThisFrame;
        }
    }
    private bool IsShopTalent
    {
        get
        {
            return TargetTalent != null && TargetTalent.IsShopOrCraftingTalent;
        }
    }
    #endregion

    /// <summary>
    /// Initialises before base.Awake runs; TryInitialise makes the later call from Start do
    /// nothing.
    /// </summary>
    protected override void Awake()
    {
        TryInitialise();
        base.Awake();
    }

    private void Start()
    {
        TryInitialise();
        // Reparenting keeps these helpers visible when this object is deactivated and out of the
        // stub's own scale.
        this.TalentLight.transform.SetParent(this.transform.parent);
        TalentHiddenCircle.transform.SetParent(this.transform.parent);
        // Putting the circle at the stub's sibling index pushes the stub one later, so the circle
        // draws just behind it.
        TalentHiddenCircle.transform.SetSiblingIndex(this.transform.GetSiblingIndex());
        if (HoverRadius != null)
        {
            HoverRadius.gameObject.SetActive(false);
            HoverRadius.transform.SetParent(this.transform.parent);
            HoverRadius.transform.localScale = Vector3.one;
            // As the last sibling, the hover radius draws above every other node in the parent.
            HoverRadius.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Hides the outline so it is not left showing when the stub is re-enabled.
    /// </summary>
    private void OnDisable()
    {
        if (HoveredOutline != null)
        {
            HoveredOutline.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fetches the managers and components once. It can run from Awake, Start, UpdateVisiblityState
    /// or RefreshTalentLighting, whichever comes first.
    /// </summary>
    private void TryInitialise()
    {
        if (initialised) { return; }
        
        // NOTE: Extra check doesn't hurt anywhere I'd imagine. 
        if (uiManager == null)
        {
            uiManager = Manager.Get<UIManager>();
        }
        
        runManager = Manager.Get<RunManager>();
        talentManager = Manager.Get<TalentManager>();
        if (talentManager != null)
        {
            // Removed again in OnDestroy.
            talentManager.OnTalentRerolled.AddListener(OnTalentRerolled);
        }

        resourcesManager = Manager.Get<ResourcesManager>();
        this.rect = transform as RectTransform;
        canvasGroup = GetComponent<CanvasGroup>();
        // Starts invisible; Update's lerp then fades the stub in toward stubAlpha.
        this.canvasGroup.alpha = 0f;
        
        // The panel is only fetched inside a run. UpdateVisiblityState and Refresh use talentPanel
        // without a null check, so they expect a run to exist.
        if (talentPanel == null && runManager != null)
        {
            this.talentPanel = uiManager.GetPanel<TalentPanel>();
        }
        initialised = true;
    }

    private void OnDestroy()
    {
        if (talentManager != null)
        {
            talentManager.OnTalentRerolled.RemoveListener(OnTalentRerolled);
        }
    }

    /// <summary>
    /// Plays the effect only for this stub's own talent, only once it is revealed, and not when the
    /// reroll came from the ability cap.
    /// </summary>
    private void OnTalentRerolled(Talent talent)
    {
        if (TargetTalent != talent) { return; }
        if (!IsRevealed) { return; }
        // This whole rerolled from ability cap thing we're doing is a bit night mary. 
        if (talent.MostRecentRerollWasFromAbilityCap) { return; }
        PlayRerollEffect();
    }

    /// <summary>
    /// Before connections exist, this refreshes at once, which builds them. In both cases the
    /// talent is also queued, so the next on-screen UpdateVisiblityState refreshes it again.
    /// </summary>
    public void RequestRefreshForTalent(Talent talent)
    {
        if (!everRegeneratedConnections)
        {
            Refresh(talent, talentManager.GetTalentIsPurchased(talent));
        }
        pendingRefreshTalent = talent;
    }

    /// <summary>
    /// The stub is active only when on screen, revealed and the panel is not hidden. A connector is
    /// active if either of its ends is on screen, because each connector belongs to only one of the
    /// two stubs. Once this object is inactive its Update stops, so something outside must keep
    /// calling this method.
    /// </summary>
    public void UpdateVisiblityState()
    {
        TryInitialise();
        if (pendingRefreshTalent != null && IsOnScreen)
        {
            Refresh(pendingRefreshTalent, talentManager.GetTalentIsPurchased(pendingRefreshTalent));
            pendingRefreshTalent = null;
        }
        bool thisTalentIsOnScreen = this.IsOnScreen;
        bool set_active = thisTalentIsOnScreen && this.IsRevealed && !talentPanel.Hidden;
        this.gameObject.SetActive(set_active);
        // The hidden circle sits under the parent, so it is toggled separately and shown only for
        // purchased talents with the helper view on.
        TalentHiddenCircle.gameObject.SetActive(IsOnScreen && talentManager.TalentHelperViewEnabled && purchased);
        foreach (var connector_pair in this.ConnectorsByConnectedTalentIndex)
        {
            TreeTalentStub connector_target_talent_stub = talentPanel.GetTalentStub(talentManager.GetTalentByIndex(connector_pair.Key));
            if (connector_target_talent_stub == null) { continue; }

            bool is_on_screen = (this.IsOnScreen || connector_target_talent_stub.IsOnScreen) && !talentPanel.Hidden;
            connector_pair.Value.gameObject.SetActive(is_on_screen);
        }
    }

    /// <summary>
    /// Only checks the connectors this stub owns, i.e. neighbours with an equal or higher index.
    /// </summary>
    public bool AnyConnectedTalentStubIsOnScreen()
    {
        foreach (var connector_pair in this.ConnectorsByConnectedTalentIndex)
        {
            TreeTalentStub connector_target_talent_stub = talentPanel.GetTalentStub(talentManager.GetTalentByIndex(connector_pair.Key));
            if (connector_target_talent_stub == null) { continue; }

            if (connector_target_talent_stub.IsOnScreen)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Animation frames advance every 0.25 s; after the last frame the icon holds for 1 s before
    /// starting again. TIME_FOR_ANIMATION_RESET also scales the PingPong time in Update, so the
    /// border fades over 1 s each way.
    /// </summary>
    private const float TIME_BETWEEN_FRAMES = 0.25f;
    private const float TIME_FOR_ANIMATION_RESET = 1f;
    private int previousAnimationFrame = 0;
    private bool rerollEffectHasPlayed = false;

    /// <summary>
    /// -1 forces the fade colours to be computed on the first pulsing frame.
    /// </summary>
    private float previousShowRatio = -1;
    /// <summary>
    /// Starts false, so while the talent is unpurchased the cached purchaseColor keeps its default,
    /// fully transparent value.
    /// </summary>
    private bool previousPurchaseStatus;
    private Color fromFadeColor;
    private Color toFadeColor;
    private Color purchaseColor;

    float lastFrameChange = -1;
    void Update()
    {
        // Inside a run, off-screen stubs skip all per-frame work. Shop stubs and stubs outside a
        // run always update and are shown at full ratio.
        if (talentManager != null && !IsShopTalent && !IsOnScreen) { return; }
        if (talentManager == null || IsShopTalent)
        {
            shownRatio = 1;
        }

        this.Shadow.gameObject.SetActive(!IsShopTalent && this.Shadow.sprite != null);

        if (TargetTalent != null)
        {
            this.TalentIcon.gameObject.SetActive(TargetTalent.HasIcon);
        }
        // While buyable and not hovered, the border alpha ping-pongs between shownRatio and 0. At
        // Time.time 1.5, PingPong gives 0.5, so the alpha is half of shownRatio. The colours are
        // rebuilt only when shownRatio changes.
        if (!hovered && AvailableForPurchase && !CheatsManager.GeneralCheatsActive)
        {
            if (shownRatio != previousShowRatio)
            {
                previousShowRatio = shownRatio;
                fromFadeColor = new Color(StubColor.r, StubColor.g, StubColor.b, shownRatio);
                toFadeColor = new Color(StubColor.r, StubColor.g, StubColor.b, 0);
            }
            this.PurchasedBorder.gameObject.SetActive(true);
            this.PurchasedBorder.color = Color.Lerp(fromFadeColor, toFadeColor, Mathf.PingPong(Time.time * TIME_FOR_ANIMATION_RESET, 1f));
        }
        else
        {
            // When hovered, not buyable or cheats are on, the border is solid for purchased
            // talents and transparent otherwise.
            if (purchased != previousPurchaseStatus)
            {
                previousPurchaseStatus = purchased;
                purchaseColor = new Color(StubColor.r, StubColor.g, StubColor.b, purchased ? 1f : 0f);
            }
            this.PurchasedBorder.color = purchaseColor;
        }
        // Moves halfway toward the target each frame, so from 0 toward 1 the alpha goes 0.5, 0.75,
        // 0.875. The speed therefore depends on frame rate.
        this.canvasGroup.alpha = Mathf.Lerp(this.canvasGroup.alpha, stubAlpha, 0.5f);
        
        // NOTE: This is questionable at best. 
        // But it should mean even if for whatever reason the props don't reflect the manager yet, 
        //  you get a more accurate read of the values.
        if (uiManager != null && talentPanel != null && TalentLight != null)
        {
            this.TalentLight.intensity = talentPanel.LightIntensity;
        }

        if (animationFrameSprites != null)
        {
            UpdateAnimation();
        }
    }

    /// <summary>
    /// With 3 frames, the index goes 0, then 1 and 2 at 0.25 s steps. At the last index it waits 1
    /// s, resets to -1, and 0.25 s later shows frame 0. An empty array never indexes and only keeps
    /// resetting.
    /// </summary>
    private void UpdateAnimation()
    {
        if (previousAnimationFrame >= animationFrameSprites.Length - 1)
        {
            if ((Time.time - lastFrameChange) >= TIME_FOR_ANIMATION_RESET)
            {
                previousAnimationFrame = -1;
                lastFrameChange = Time.time;
            }
            return;
        }

        if ((Time.time - lastFrameChange) >= TIME_BETWEEN_FRAMES)
        {
            lastFrameChange = Time.time;
            previousAnimationFrame++;
            this.TalentIcon.sprite = this.animationFrameSprites[this.previousAnimationFrame];
        }
    }

    /// <summary>
    /// The light and hidden circle were reparented in Start, so destroying this object would not
    /// remove them. Destroy is deferred to the end of the frame, so the connector loop after it
    /// still runs.
    /// </summary>
    public void RemoveLightAndDestroy()
    {
        Destroy(this.TalentLight.gameObject);
        Destroy(this.TalentHiddenCircle.gameObject);
        Destroy(this.gameObject);

        foreach (TalentConnector connector in this.ConnectorsByConnectedTalentIndex.Values)
        {
            Destroy(connector.gameObject);
        }
    }

    /// <summary>
    /// Swaps every sprite that depends on the talent's style and offsets the shadow per talent.
    /// </summary>
    public void ApplyTalentStyle(Talent talent)
    {
        TalentStyle style = GetTalentStyle(talent);
        PurchasedBorder.sprite = style.PurchaseBorder;
        HoveredOutline.sprite = style.HoverBorder;
        Background.sprite = style.Backing;
        Shadow.sprite = style.Shadow;
        Shadow.rectTransform.anchoredPosition = talent.GetShadowOffset;
    }

    /// <summary>
    /// The ability check comes before rarity; a rarity with no case falls back to the common style.
    /// </summary>
    private TalentStyle GetTalentStyle(Talent talent)
    {
        if (talent is AbilityGainTalent aGT)
        {
            if (aGT.AbilityToGain != null && aGT.AbilityToGain.IsUltimateAbility)
            {
                return UltimateAbilityTalentStyle;
            }
            return AbilityTalentStyle;
        }
        switch(talent.Rarity)
        {
            case TalentRarity.Common:
                return CommonTalentStyle;
            case TalentRarity.Rare:
                return RareTalentStyle;
            case TalentRarity.Epic:
                return EpicTalentStyle;
            case TalentRarity.Legendary:
                return LegendaryTalentStyle;
            case TalentRarity.TalentPackage:
                return TalentPackageTalentStyle;
            case TalentRarity.Portal:
                return PortalTalentStyle;
            case TalentRarity.Clan:
                return ClanTalentStyle;
            case TalentRarity.Mythic:
                return MythicTalentStyle;
        }
        return CommonTalentStyle;
    }

    /// <summary>
    /// Rebuilds this stub's connectors from scratch. A neighbour is skipped when its index is lower
    /// (that stub owns the link), when it is the second talent of one of this talent's T-piece
    /// pairs, or when its own T-piece pairs include this talent. In the last two cases the T-piece
    /// connector is drawn from the other side.
    /// </summary>
    public void RegenerateConnections()
    {

        // Destroy existing connections.
        GameObjectUtility.DestroyAllGameObjects(ConnectorsByConnectedTalentIndex.Values.Select(c => c.gameObject).ToList());
        ConnectorsByConnectedTalentIndex.Clear();

        Talent self = TargetTalent;

        List<(Talent, Talent)> ignored_connections = TargetTalent.GetTPieceConnectionPairs();
        for (int i = 0; i < self.Connections.Count; i++)
        {
            Talent other = self.Connections[i];
            if (self.Index > other.Index) { continue; }
            if (ignored_connections.Exists(p => p.Item2 == other)) { continue; }
            if (other.GetTPieceConnectionPairs().Exists(p => p.Item1 == self || p.Item2 == self)) { continue; }

            // Uses the panel looked up through uiManager rather than the cached talentPanel.
            TalentConnector connector = uiManager.GetPanel<TalentPanel>().CreateConnectorStub(self, other);
            // Secondary check for T-Piece. If this is the other talent involved in the T-Piece then we generate it from this talent rather than it's long half. 
            (Talent, Talent) pair = ignored_connections.FirstOrDefault(p => p.Item1 == other);
            // The neighbour is the first talent of one of this talent's T-piece pairs, so the
            // junction is placed by GetTPieceConnectionPosition.
            if (pair.Item1 != null && pair.Item2 != null)
            {
                TPieceTalentConnector tPC = connector as TPieceTalentConnector;
                (connector.RectTransform).anchoredPosition = GetTPieceConnectionPosition(tPC, pair.Item1, pair.Item2);
            }
            else
            {
                (connector.RectTransform).anchoredPosition = (other.Position + self.Position) / 2f;
            }
            // Resets the magnitude to 1 while keeping any mirroring, e.g. (-2, 0.5, 1) becomes
            // (-1, 1, 1).
            Vector3 scale = connector.transform.localScale;
            connector.transform.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), Mathf.Sign(scale.z));
            connector.name = this.TargetTalent.GetIndexedName() + "_to_" + other.GetIndexedName();
            // If two connections share an index, the first connector is kept in the map and the
            // second is not tracked.
            if (!ConnectorsByConnectedTalentIndex.ContainsKey(other.Index))
            {
                ConnectorsByConnectedTalentIndex.Add(other.Index, connector);
            }
        }
    }

    /// <summary>
    /// Walks the same neighbours as RegenerateConnections and updates only connectors already in
    /// the map. A plain link lights only when both ends are purchased.
    /// </summary>
    private void RefreshConnectionPurchaseState()
    {
        Talent self = TargetTalent;
        List<(Talent, Talent)> ignored_connections = TargetTalent.GetTPieceConnectionPairs();
        for (int i = 0; i < self.Connections.Count; i++)
        {
            Talent other = self.Connections[i];
            if (self.Index > other.Index) { continue; }
            if (ignored_connections.Exists(p => p.Item2 == other)) { continue; }

            if (!this.ConnectorsByConnectedTalentIndex.ContainsKey(other.Index)) { continue; }
            TalentConnector connector = this.ConnectorsByConnectedTalentIndex[other.Index];
            (Talent, Talent) t_piece = ignored_connections.FirstOrDefault(p => p.Item1 == other);
            if (t_piece.Item1 != null && t_piece.Item2 != null)
            {
                TPieceTalentConnector t_connector = connector as TPieceTalentConnector;
                bool lone_talent_pair = t_connector.GetLoneTalent().Purchased;
                (Talent long_talent_a, Talent long_talent_b) = t_connector.GetLongSidePair();
                bool long_talent_a_purchased = long_talent_a.Purchased;
                bool long_talent_b_purchased = long_talent_b.Purchased;
                // If the lone talent is purchased, each arm follows its own long-side talent and
                // the middle lights if either does. Otherwise both arms need both long talents and
                // the middle stays off. The centre needs all three; for example lone and A bought
                // but not B gives A on, B off, middle on, centre off.
                if (lone_talent_pair)
                {
                    t_connector.SetAConnections(long_talent_a_purchased);
                    t_connector.SetBConnections(long_talent_b_purchased);
                    t_connector.SetMiddleConnections(long_talent_a_purchased || long_talent_b_purchased);
                }
                else
                {
                    t_connector.SetAConnections(long_talent_a_purchased && long_talent_b_purchased);
                    t_connector.SetBConnections(long_talent_a_purchased && long_talent_b_purchased);
                    t_connector.SetMiddleConnections(false);
                }
                t_connector.SetCentralConnections(long_talent_a_purchased && long_talent_b_purchased && lone_talent_pair);
            }
            else
            {
                connector.SetAllConnections(TargetTalent.Purchased && other.Purchased);
            }
        }

    }

    /// <summary>
    /// base.SetTalent must come first so that TargetTalent is set before the style, colours and
    /// IconScaleMultiplier read it.
    /// </summary>
    public override void SetTalent(Talent talent)
    {
        base.SetTalent(talent);
        this.animationFrameSprites = talent.DisplayAnimation;
        this.ApplyTalentStyle(talent);
        RefreshColours(talent);
        TalentIcon.transform.localScale = Vector3.one * IconScaleMultiplier;
    }
    /// <summary>
    /// Reads the purchased field, so when Refresh calls SetTalent the colours use the old state
    /// until SetPurchased calls this again.
    /// </summary>
    protected override void RefreshColours(Talent talent)
    {
        base.RefreshColours(talent);
        this.HoveredOutline.color = StubColor;
        PurchasedBorder.color = new Color(StubColor.r, StubColor.g, StubColor.b, purchased ? 1f : 0f);

        List<KeyValuePair<int, TalentConnector>> connections = ConnectorsByConnectedTalentIndex.ToList();
        for (int i = 0; i < connections.Count; i++)
        {
            KeyValuePair<int, TalentConnector> pair = connections[i];
            Talent t = talentManager.GetTalentByIndex(pair.Key);
            if (t == null) { continue; }
            // Only this side exempts shop and crafting talents; a connector is dimmed if either
            // end cannot be bought yet.
            bool thisTalentUnavailablePurchase = !purchased && !talent.CanBePurchased && !talent.IsShopOrCraftingTalent;
            bool otherTalentUnavailablePurchase = !t.Purchased && !t.CanBePurchased;
            Color color = thisTalentUnavailablePurchase || otherTalentUnavailablePurchase ? unavailableForPurchaseColour : Color.white;
            connections[i].Value.SetEmptyColor(color);
        }
    }

    /// <summary>
    /// The hover-radius expansion runs on every call when the talent's expand time is positive,
    /// whether _purchased is true or false.
    /// </summary>
    public void SetPurchased(bool _purchased, bool activate_border = true)
    {
        purchased = _purchased;
        PurchasedBorder.gameObject.SetActive(activate_border);
        this.RefreshColours(this.TargetTalent);
        if (TargetTalent.OnPurchaseRadiusExpandTime > 0)
        {
            AnimateHoverRadius(TargetTalent.OnPurchaseRadiusExpandTime, true);
        }
    }

    /// <summary>
    /// Plays at most once per stub. Parenting to the stub and zeroing the local position places the
    /// particles on the node. Reparenting afterward keeps their world position, so they are not
    /// scaled or hidden with the stub.
    /// </summary>
    private void PlayRerollEffect()
    {
        if (rerollEffectHasPlayed) { return; }
        
        ParticleSystem system = resourcesManager.GetParticleSystem("TalentRerollEffect", true);
        system.startColor = TargetTalent.TintColor;
        system.transform.SetParent(transform);
        system.transform.localPosition = Vector3.zero;
        system.transform.localScale = Vector3.one;
        system.transform.SetParent(transform.parent);
        rerollEffectHasPlayed = true;

        uiManager.OnTalentStubRerolled.Invoke();
    }

    /// <summary>
    /// The order matters. Style and purchase state come first because ScaleMultiplier and
    /// UpdateShown depend on them, and connectors must exist before their purchase state is set.
    /// Refresh expects talentPanel, which only exists inside a run.
    /// </summary>
    public void Refresh(Talent talent, bool _purchased)
    {
        this.SetTalent(talent);
        // The border is kept active for purchased talents and for ones that can be bought.
        this.SetPurchased(_purchased, _purchased || talent.CanBePurchased);
        transform.localScale = Vector3.one * this.ScaleMultiplier;
        this.TalentIcon.transform.localScale = Vector3.one * IconScaleMultiplier;
        rect.anchoredPosition = talent.Position;

        this.UpdateShown();

        // NOTE: We used to have this only appear if shown and thereby do this in ToggleTalentVisibility. 
        //       But because understanding connections is icky. Especially where we have secondary connections like the T-Piece.
        //          We are just going to generate the connections. Connections are hidden/shown based on the native game object
        //          being active or not so beyond a single operation this doesn't lead to much additional runtime cost. 
        //          However our logic for dealing with consolidated connections like with T-Pieces was breaking in certain instances. 
        //              IMPORTANT NOTE: Because of this I made sure to set the talent panel in the talent stub on initial setup.
        //                              As this ensures we have a valid talent panel reference.
        if (!everRegeneratedConnections)
        {
            this.RegenerateConnections();
            everRegeneratedConnections = true;
        }
        this.RefreshConnectionPurchaseState();

        RefreshHoverOutline();
        gameObject.name = TargetTalent.GetIndexedName();
        this.RefreshTalentLighting(talentPanel.ScrollPanelScale);
    }

    /// <summary>
    /// A connector rotated away from 0 or 180 degrees is treated as a vertical bar: x comes from
    /// the shared column and y is the mean of the three talents. Otherwise, with self (0,0), a
    /// (100,0) and b (50,-80), x = (100+50+0)/3 = 50 and y = 0 from the shared row. If no two
    /// talents share the coordinate, it stays 0.
    /// </summary>
    private Vector2 GetTPieceConnectionPosition(TPieceTalentConnector connector, Talent connection_a, Talent connection_b)
    {
        float y = 0f;
        float x = 0f;
        if (Mathf.Abs(connector.RectTransform.rotation.eulerAngles.z % 180f) > 0.1f)
        {
            if (this.TargetTalent.Position.x == connection_a.Position.x)
            {
                x = this.TargetTalent.Position.x;
            }
            else if (this.TargetTalent.Position.x == connection_b.Position.x)
            {
                x = this.TargetTalent.Position.x;
            }
            else if (connection_a.Position.x == connection_b.Position.x)
            {
                x = connection_a.Position.x;
            }
            y = (connection_a.Position.y + connection_b.Position.y + this.TargetTalent.Position.y) / 3f;
        }
        else
        {
            x = (connection_a.Position.x + connection_b.Position.x + this.TargetTalent.Position.x) / 3f;
            if (this.TargetTalent.Position.y == connection_a.Position.y)
            {
                y = this.TargetTalent.Position.y;
            }
            else if (this.TargetTalent.Position.y == connection_b.Position.y)
            {
                y = this.TargetTalent.Position.y;
            }
            else if (connection_a.Position.y == connection_b.Position.y)
            {
                y = connection_a.Position.y;
            }
        }
        return new Vector2(x, y);
    }

    /// <summary>
    /// Unpurchased talents fade with the square of the closer distance ratio. With distance 2 of
    /// max 8 (0.25) and special distance 6 of 6 (1), the minimum is 0.25, giving 0.75 squared =
    /// 0.5625. The computed value only decides the reveal, because the field always ends at 1.
    /// </summary>
    private void UpdateShown()
    {
        shownRatio = 0;
        if (purchased)
        {
            shownRatio = 1;
        }
        else
        {
            float distance_ratio = TargetTalent.CurrentDistanceFromRevealedTalent / talentManager.MaxTalentShownDistance;
            float special_distance_ratio = TargetTalent.CurrentDistanceFromSpecialRevealedTalent / talentManager.MaxTalentSpecialShownDistance;
            float combined_ratio = Mathf.Min(distance_ratio, special_distance_ratio);
            shownRatio = Mathf.Pow(Mathf.Max(0, 1 - combined_ratio), 2);
        }

        if (TargetTalent.GetIsSpecialRevealed())
        {
            // Special-revealed talents are floored at 0.25, the value of TIME_BETWEEN_FRAMES.
            shownRatio = Mathf.Max(shownRatio, TIME_BETWEEN_FRAMES);
        }

        if (shownRatio < 0.05f)
        {
            shownRatio = 0f;
        }

        if (!IsRevealed)
        {
            IsRevealed = shownRatio >= 0.05f;
            if (IsRevealed) { talentManager.MarkTalentRevealed(TargetTalent); }
        }

        shownRatio = 1;
    }

    /// <summary>
    /// The purchased light radius is the manager's max shown distance divided by 95, and unrevealed
    /// special talents use a fixed 4.
    /// </summary>
    private const float SPECIAL_REVEALED_TALENT_SHOWN_DISTANCE = 4f;
    private const float OUTER_RADIUS_TO_SHOW_DISTANCE = 95f;

    /// <summary>
    /// The light is on only for purchased or special-revealed talents. For example, a max distance
    /// of 190 and a tree ratio of 2 give 190 / 95 × 2 = 4. The position is copied because the light
    /// no longer moves with the stub.
    /// </summary>
    public void RefreshTalentLighting(float tree_size_ratio)
    {
        if (TalentLight == null || TargetTalent == null) { return; }
        TryInitialise();

        this.TalentLight.enabled = this.purchased || TargetTalent.GetIsSpecialRevealed();
        float show_distance = SPECIAL_REVEALED_TALENT_SHOWN_DISTANCE;
        if (purchased)
        {
            show_distance = talentManager.MaxTalentShownDistance / OUTER_RADIUS_TO_SHOW_DISTANCE;
        }
        this.TalentLight.pointLightOuterRadius = show_distance * tree_size_ratio;
        this.TalentLight.pointLightInnerRadius = 0f;
        this.TalentLight.transform.position = this.gameObject.transform.position;
    }

    /// <summary>
    /// Purchase is only attempted for unpurchased talents inside a manager's presence; whether it
    /// succeeds is left to TalentManager.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        OnTalentClicked.Invoke(TargetTalent);

        if (purchased) { return; }
        if (talentManager == null) { return; }
        this.talentManager.TryPurchaseTalent(TargetTalent);
    }

    /// <summary>
    /// Sizes the radius to the talent's HoverRadius and fades it from transparent to the image's
    /// current colour. Killing the tween restores that colour.
    /// </summary>
    public void FadeHoverRadius(float duration)
    {
        if (hoverRadiusTween != null) { return; }
        HoverRadius.gameObject.SetActive(true);
        Color hover_radius_color = HoverRadius.color;
        HoverRadius.rectTransform.sizeDelta = Vector2.one * TargetTalent.HoverRadius;
        HoverRadius.color = new Color(1, 1, 1, 0);
        hoverRadiusTween = DOTweenModuleUI.DOColor(HoverRadius, hover_radius_color, duration);

        hoverRadiusTween.onComplete += () =>
        {
            hoverRadiusTween = null;
        };

        hoverRadiusTween.onKill += () =>
        {
            hoverRadiusTween = null;
            HoverRadius.color = hover_radius_color;
        };
    }


    /// <summary>
    /// Grows the radius square from zero to HoverRadius over the duration, with an optional ease.
    /// If hide_after is set, it is hidden when the tween completes.
    /// </summary>
    public void AnimateHoverRadius(float duration, bool hide_after = false, Ease? ease_override = null)
    {
        if (hoverRadiusTween != null) { return; }
        HoverRadius.gameObject.SetActive(true);
        HoverRadius.transform.SetAsLastSibling();
        HoverRadius.rectTransform.sizeDelta = Vector2.zero;
        hoverRadiusTween = DOTweenModuleUI.DOSizeDelta(HoverRadius.rectTransform, Vector2.one * TargetTalent.HoverRadius, duration);
        if (ease_override != null)
        {
            hoverRadiusTween = hoverRadiusTween.SetEase(ease_override.Value);
        }

        hoverRadiusTween.onComplete += () =>
        {
            if (hide_after)
            {
                HoverRadius.gameObject.SetActive(false);
            }
            hoverRadiusTween = null;
        };
    }

    /// <summary>
    /// Ignored under gamepad input, where selection drives the outline. Shop talents get the
    /// outline but no radius.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (TargetTalent == null) { return; }
        if (InputManager.GamepadInputEnabled) { return; }
        base.OnPointerEnter(eventData);
        hovered = true;
        RefreshHoverOutline();
        if (IsShopTalent) { return; }

        if (HoverRadius != null && TargetTalent.HoverRadius > 0)
        {
            FadeHoverRadius(0.5f);
        }
    }

    /// <summary>
    /// Hides the radius immediately; a running tween keeps its reference until it completes.
    /// </summary>
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (InputManager.GamepadInputEnabled) { return; }
        base.OnPointerExit(eventData);
        hovered = false;
        RefreshHoverOutline();
        if (IsShopTalent) { return; }

        if (HoverRadius != null)
        {
            HoverRadius.gameObject.SetActive(false);
        }
    }

    private void RefreshHoverOutline()
    {
        bool active = GetButtonIsHoveredOrSelected();
        this.HoveredOutline.gameObject.SetActive(active);
    }

    /// <summary>
    /// The outline shows while the mouse is over the stub or while the EventSystem has it selected.
    /// </summary>
    private bool GetButtonIsHoveredOrSelected()
    {
        return hovered || EventSystem.current.currentSelectedGameObject == this.gameObject;
    }

    /// <summary>
    /// Also lets the panel track which stub is selected.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        this.RefreshHoverOutline();

        if (this.talentPanel != null)
        {
            this.talentPanel.SelectTalentStub(this);
        }
    }

    /// <summary>
    /// Keeps the outline only if the mouse is still over the stub, and tells the panel the talent
    /// is no longer selected.
    /// </summary>
    public void OnDeselect(BaseEventData eventData)
    {
        this.HoveredOutline.gameObject.SetActive(hovered);
        if (this.talentPanel != null)
        {
            this.talentPanel.DeselectTalent(this.TargetTalent);
        }
    }
}
