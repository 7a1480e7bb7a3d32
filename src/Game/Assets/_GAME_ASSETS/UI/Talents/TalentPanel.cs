/*
 * Shows the talent tree as a pannable, zoomable grid of stubs with connectors, and handles
 * tooltips, focus moves and the button that moves on to the next day. Talent manager and run
 * manager events only set a refresh flag, and the next Update runs Refresh, which creates, updates
 * or removes one stub per talent. Each refresh, pan or zoom marks "vision" dirty. Update then
 * spreads visibility updates over several frames in batches, with on-screen stubs first. The stub
 * list and the index dictionary must always change together. Awake subscribes to the talent
 * manager, while Start fetches the managers that Update and CanAcceptInput read.
 */
using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using InControl;

/// <summary>
/// Sits above the sub-panels listed below: CanAcceptInput waits on most of them, and tooltips and
/// the OK key are blocked while DayEndPanel or WavesEndPanel is shown.
/// </summary>
public class TalentPanel : Panel
{
    [Header("Talent Package Choice Panel")]
    public TalentPackageChoicePanel TalentPackageChoicePanel = null;

    [Header("Shop Panel")]
    public TalentShopPanel TalentShopPanel = null;

    [Header("Potion Crafting Panel")]
    public PotionCraftingPanel PotionCraftingPanel = null;

    [Header("Clan Panel")]
    public ClanPanel ClanPanel = null;

    [Header("Ingredient Choice Panel")]
    public IngredientChoicePanel IngredientChoicePanel = null;

    [Header("Day End Panel")]
    public DayEndPanel DayEndPanel = null;

    [Header("Wave End Panel")]
    public WavesEndPanel WavesEndPanel = null;

    [Header("Scroll View")]
    public ScrollRect TalentScrollRect = null;
    public RectTransform contentPanel = null;

    [Header("Stubs")]
    public TMP_Text TalentsText;
    public TMP_Text TutorialText;
    public TreeTalentStub TalentStubPrefab;

    public UnityEvent OnRefreshed = new UnityEvent();
    public UnityEvent<TalentStub> OnTalentStubSelected = new UnityEvent<TalentStub>();
    public UnityEvent<Talent> OnFocusForced = new UnityEvent<Talent>();

    /// <summary>
    /// Every live stub. PrepareDirtyVisionStack reorders it so priority stubs come first, and
    /// RefreshTalentStub and ClearAllStubs keep it in step with currentTalentStubsByIndex.
    /// </summary>
    List<TreeTalentStub> currentTalentStubs = new List<TreeTalentStub>();
    /// <summary>
    /// Looks up a stub by Talent.Index for GetTalentStub. An index is present only while its stub
    /// is in currentTalentStubs.
    /// </summary>
    Dictionary<int, TreeTalentStub> currentTalentStubsByIndex = new Dictionary<int, TreeTalentStub>();
    /// <summary>
    /// Boxes drawn for the remaining extents after a tile placement; each OnTilePlaced call
    /// destroys them all and rebuilds them.
    /// </summary>
    List<GameObject> extentDebugBoxes = new List<GameObject>();
    public bool DebuggingTalentTilePlacements = true;
    public Image TalentTilePlacementDebugBox = null;

    public RectTransform TPieceConnectorsParent = null;
    public RectTransform OtherConnectorsParent = null;


    [Header("Tooltip Panels")]
    public TalentTooltipPanel TalentTooltipPanel;
    public AbilityTooltipPanel AbilityTooltipPanel;
    public TalentTooltipPanel GamepadTalentTooltipPanel;
    public AbilityTooltipPanel GamepadAbilityTooltipPanel;

    [Header("Lighting Balance")]
    public float LightIntensity = 1f;

    [Header("Connectors")]
    public TPieceTalentConnector ShortTPiece = null;

    [Header("Other Panels")]
    public GameObject TalentsRemainingDisplay = null;
    public TMP_Text NextNightButtonText = null;
    public GameObject NextNightButton = null;

    [Header("Connector Prefabs")]
    public TalentConnector ShortDirect = null;
    public TalentConnector ShortXPiece = null;
    public TalentConnector ShortCorner = null;
    public TalentConnector LongDirect = null;

    /// <summary>
    /// Set when a focus is requested before the talent has a stub. Update retries it every frame
    /// until a stub exists, and RequestFocusOnTalent then clears it.
    /// </summary>
    public Talent NextFocusRequest = null;
    public bool NextFocusIsInstantMove = false;
    /// <summary>
    /// Target of the running focus move; a repeat request for the same talent returns at once.
    /// ClearFocusTween resets it, and an instant move resets it straight away.
    /// </summary>
    public Talent CurrentFocusRequest = null;
    /// <summary>
    /// Non-null while a focus tween is stored; UpdateScrolling ignores zoom input until
    /// ClearFocusTween sets it back to null.
    /// </summary>
    public Tween FocusTween = null;
    public UnityEvent OnFocusTweenComplete = new UnityEvent();

    /// <summary>
    /// Kept from the last purchase so the focus-on-recent input in Update can jump back to it.
    /// </summary>
    public Talent MostRecentlyPurchasedTalent = null;

    LevelManager levelManager;
    TalentManager talentManager;
    RunManager runManager;
    GameSequenceManager gameSequenceManager;
    InputManager inputManager;
    GameEventsManager gameEventsManager;

    /// <summary>
    /// Refresh requests are batched, so any number of events in one frame lead to a single Refresh
    /// in the next visible Update.
    /// </summary>
    bool shouldRefreshNextFrame = false;
    /// <summary>
    /// Once the unspent-points warning has been confirmed, later OK presses skip it.
    /// </summary>
    bool unspentTalentPanelDismissed = false;
    /// <summary>
    /// Set after the first Refresh, so Show and ShowFast force a refresh only the first time.
    /// </summary>
    bool hasRefreshed = false;

    #region Vision Fields

    /// <summary>
    /// True while a vision pass over the stubs is partly done; Update keeps calling UpdateVision
    /// until it is cleared.
    /// </summary>
    bool visionDirty = false;
    /// <summary>
    /// Records a MarkVisionDirty call that arrived during a running pass. UpdateVision then
    /// restarts the pass with fresh priorities instead of stacking a second pass.
    /// </summary>
    bool stackedPendingVisionDirty = false;
    bool talentHelperViewWasEnabled = false;
    /// <summary>
    /// Lowers the per-frame batch to MAX_UPDATE_PER_FRAME_FIRST_REVEAL for the first pass after the
    /// panel is shown.
    /// </summary>
    bool firstRevealAfterShown = false;

    /// <summary>
    /// Limits for contentPanel.localPosition while clamping is on; OnTalentRevealed rebuilds them.
    /// </summary>
    public Bounds ContentBounds;
    public bool ContentClampingEnabled = false;

    [Header("Scroll Panel")]
    public float ScrollPanelScale = 1.0f;

    const float MAX_ZOOM_SCALE = 1f;
    const float MIN_ZOOM_SCALE = 0.3f;

    /// <summary>
    /// Starts at 0, so the first UpdateScrolling sees a change and applies ScrollPanelScale to the
    /// scroll rect and the stub lighting.
    /// </summary>
    public float PreviousScrollPanelScale = 0f;
    Vector3 previousContentPosition = Vector3.zero;

    /// <summary>
    /// Index in currentTalentStubs where the next UpdateVision batch begins.
    /// </summary>
    int previousVisionEndIndex = 0;

    /// <summary>
    /// Stubs updated so far this frame. It is shared by nested UpdateVision restarts, so a restart
    /// draws from the same per-frame budget.
    /// </summary>
    int visionIterationsThisFrame = 0;

    const int MAX_UPDATE_PER_FRAME = 300;
    const int MAX_UPDATE_PER_FRAME_FIRST_REVEAL = 100;

    #endregion

    #region Canvas

    /// <summary>
    /// Input is refused while the base panel refuses it, while any of six sub-panels is still
    /// taking its own input, or while the level is paused. levelManager is set in Start, so this
    /// property relies on Start having run.
    /// </summary>
    public override bool CanAcceptInput
    {
        get
        {
            if (!base.CanAcceptInput)
            {
                return false;
            }

            if (!IngredientChoicePanel.DoneAcceptingInput)
            { 
                return false; 
            }
            
            if(!TalentPackageChoicePanel.DoneAcceptingInput)
            {
                return false;
            }

            if (!TalentShopPanel.DoneAcceptingInput)
            {
                return false;
            }

            if (!PotionCraftingPanel.DoneAcceptingInput)
            {
                return false;
            }

            if (!ClanPanel.DoneAcceptingInput)
            {
                return false;
            }

            if (!WavesEndPanel.DoneAcceptingInput)
            {
                return false;
            }

            if (levelManager.Paused)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Only talentManager is fetched here, and its structure and reveal handlers are registered
    /// before Start. The other managers stay null until Start runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        talentManager = Manager.Get<TalentManager>();
        talentManager.OnTalentStructureCreated.AddListener(OnTalentStructureCreated);
        talentManager.OnTalentRevealed.AddListener(OnTalentRevealed);
    }

    // Start is called before the first frame update
    protected void Start()
    {
        runManager = Manager.Get<RunManager>();
        // Level-ups, and the talent add, purchase, refund and refresh events, only set the refresh
        // flag; the rebuild itself waits for the next Update.
        runManager.OnPlayerLevelUp.AddListener(() => RequestFullRefresh());

        levelManager = Manager.Get<LevelManager>();
        inputManager = Manager.Get<InputManager>();

        talentManager.OnTalentAdded.AddListener(talent => RequestFullRefresh());
        talentManager.OnTalentPurchased.AddListener(talent => 
        {
            // Recorded before the refresh request, so the focus-on-recent input can find the
            // talent.
            MostRecentlyPurchasedTalent = talent;
            RequestFullRefresh(); 
        });
        talentManager.OnTalentRefunded.AddListener(talent => RequestFullRefresh());
        talentManager.OnTalentsRefreshed.AddListener(() => RequestFullRefresh());

        // Clearing the tree destroys the stubs at once instead of waiting for a refresh.
        talentManager.OnTalentTreeCleared.AddListener(() => ClearAllStubs());

        gameSequenceManager = Manager.Get<GameSequenceManager>();
        // Only the end of a PostDaySequence opens the panel.
        gameSequenceManager.OnSequenceEnded.AddListener(OnGameSequenceComplete);
    }

    protected override void Update()
    {
        base.Update();

        // Vision runs before the Hidden check, so a pass started by Hide still finishes while the
        // panel is hidden.
        if(visionDirty)
        {
            // Reset each frame, so every frame gets a full batch budget.
            visionIterationsThisFrame = 0;
            UpdateVision();
        }

        // Scrolling, clamping, refreshing, focus retries and key input below run only while the
        // panel is visible.
        if(Hidden)
        { return; }

        #region Scrolling

        UpdateScrolling();

        ConstrainContent();

        // Placed after zoom and clamping, so movement from a drag, a focus tween or a clamp
        // correction all re-run vision against the new view.
        if(TalentScrollRect.content.localPosition != previousContentPosition)
        {
            MarkVisionDirty();
            previousContentPosition = TalentScrollRect.content.localPosition;
        }

        // Toggling the helper view also re-runs vision.
        if (talentHelperViewWasEnabled != talentManager.TalentHelperViewEnabled)
        {
            talentHelperViewWasEnabled = talentManager.TalentHelperViewEnabled;
            MarkVisionDirty();
        }

        // Refresh runs here because it returns early while hidden, and this point is reached only
        // when the panel is visible; marking vision dirty afterwards gives new stubs a visibility
        // update.
        if (shouldRefreshNextFrame)
        {
            Refresh();
            OnRefreshed.Invoke();
            shouldRefreshNextFrame = false;
            hasRefreshed = true;
            MarkVisionDirty();
        }

        // Retries a deferred focus. Placing it after the refresh lets stubs created this frame be
        // found.
        if (NextFocusRequest != null)
        {
            RequestFocusOnTalent(NextFocusRequest, move_instantly: NextFocusIsInstantMove);
        }

        #endregion

        if (Shown)
        {
            // On top of CanAcceptInput, the OK key is ignored while the wave-end or day-end panel
            // is up.
            if (CanAcceptInput && !WavesEndPanel.Shown && !DayEndPanel.Shown)
            {
                if (Input.GetKeyDown(KeyCode.Return) || InputManager.TalentedActionSet.ExitTalentTree.WasPressed)
                {
                    OnOkPressed();
                }
            }

            if(MostRecentlyPurchasedTalent != null)
            {
                if (inputManager.GetFocusOnMostRecentTalentPressed())
                {
                    MostRecentlyPurchasedTalent.TryFocus(forced: true, move_instantly: true);
                }
            }

            // The label is rewritten every frame: Continue once the run is over, next night in
            // Standard mode, next wave in other modes.
            if (levelManager.CurrentLevelPhase == LevelPhase.RunOver)
            {
                TalentsRemainingDisplay.SetActive(false);
                NextNightButtonText.text = localizationManager.GetLocalizedValue("General-Continue");
            }
            else
            {
                NextNightButtonText.text = runManager.GameMode == GameMode.Standard ? localizationManager.GetLocalizedValue("General-NextNight") : localizationManager.GetLocalizedValue("General-NextWave");
            }
        }
    }

    #endregion

    #region Game Sequences

    void OnGameSequenceComplete(GameSequence game_sequence)
    {
        if(game_sequence is not PostDaySequence)
        {
            return;
        }

        Show();
    }

    #endregion

    #region Tile Talents

    /// <summary>
    /// Debug drawing only. It puts a box for the placed tile behind the stubs, then replaces every
    /// extent box with one per remaining extent, each sized like a talent stub. The structure cast
    /// is to TileTalentStructure because this handler is registered only for that type.
    /// </summary>
    void OnTilePlaced(TilePlacement tile_placement)
    {        
        if(!DebuggingTalentTilePlacements)
        { return; }

        Image tile_box = CreateDebugBox(draw_behind: true);
        tile_box.gameObject.name = tile_placement.TileInstanceID;
        tile_box.rectTransform.anchoredPosition = tile_placement.TileBounds.center;
        tile_box.rectTransform.sizeDelta = tile_placement.TileBounds.size;

        TileTalentStructure current_structure = talentManager.CurrentTalentStructure as TileTalentStructure;

        GameObjectUtility.DestroyAllGameObjects(extentDebugBoxes);
        for (int i = 0; i < current_structure.RemainingExtents.Count; i++)
        {
            Image extent_box = CreateDebugBox(draw_behind: false);
            extent_box.rectTransform.anchoredPosition = current_structure.RemainingExtents[i].Key.Position;
            extent_box.rectTransform.sizeDelta = TalentStubPrefab.transform.rectTransform().sizeDelta;
            extentDebugBoxes.Add(extent_box.gameObject);
        }

    }

    /// <summary>
    /// Walks backwards while destroying, then empties both collections together so they stay in
    /// step.
    /// </summary>
    void ClearAllStubs()
    { 
        for(int i = currentTalentStubs.Count - 1; i >= 0; i--)
        {
            currentTalentStubs[i].RemoveLightAndDestroy();
        }
        currentTalentStubs.Clear();
        currentTalentStubsByIndex.Clear();
    }

    /// <summary>
    /// The box is parented under contentPanel at unit scale so it pans and zooms with the stubs.
    /// When draw_behind is false, ForceToLast is set on its ForceToFirstChild component.
    /// </summary>
    public Image CreateDebugBox(bool draw_behind)
    {
        Image new_box = Instantiate(TalentTilePlacementDebugBox);
        new_box.transform.SetParent(contentPanel.transform);
        new_box.transform.localScale = Vector3.one;

        if(!draw_behind)
        {
            new_box.GetComponent<ForceToFirstChild>().ForceToLast = true;
        }

        return new_box;
    }

    /// <summary>
    /// Finds which two of the three talents share an axis, checking (from, to_a), then (from,
    /// to_b), then (to_a, to_b); the remaining talent is the lone one. If no pair shares an axis,
    /// it logs and returns an unrotated connector with no indices set.
    /// </summary>
    public TPieceTalentConnector GetTPieceConnectorStub(Talent from, Talent to_a, Talent to_b)
    {
        TPieceTalentConnector new_connector = Instantiate(ShortTPiece);

        // Figure out which of these talent pairs share an axis

        (Talent item1, Talent item2) talent_pair;
        Talent talent_outside_of_pair;
        bool share_x;

        if(Talent.TalentsShareAnAxis(from, to_a, out share_x))
        {
            talent_pair = (from, to_a);
            talent_outside_of_pair = to_b;
        }
        else if (Talent.TalentsShareAnAxis(from, to_b, out share_x))
        {
            talent_pair = (from, to_b);
            talent_outside_of_pair = to_a;
        }
        else if (Talent.TalentsShareAnAxis(to_a, to_b, out share_x))
        {
            talent_pair = (to_a, to_b);
            talent_outside_of_pair = from;
        }
        else
        {
            Debug.LogError("Invalid T Piece Detected");
            return new_connector;
        }

        // Determine which direction faces away from the talent that does not share a line

        new_connector.LoneTalentIndex = talent_outside_of_pair.Index;

        // Example: share_x true, item1 at (0,0) and the lone talent at (125,0) give dir (-125,0);
        // dir.x < 0, so t_rot = 90 + 180 = 270.
        Vector2 dir = talent_pair.item1.Position - talent_outside_of_pair.Position;

        // The base rotation is 90 when share_x and 0 otherwise; adding 180 flips the piece to the
        // other side of the shared line.
        float t_rot = share_x ? 90 : 0;

        if(share_x)
        {           
            if(dir.x < 0f) // Talent is right
            {
                t_rot += 180;
            }
        }
        else
        {
            if(dir.y > 0f) // Talent is above
            {
                t_rot += 180;
            }
        }

        Talent shared_talent_high = null;
        Talent shared_talent_low = null;

        // High and low are ordered along the shared line: by y when share_x, by x otherwise.
        if (share_x)
        {
            shared_talent_high = talent_pair.item1.Position.y > talent_pair.item2.Position.y ? talent_pair.item1 : talent_pair.item2;
            shared_talent_low = talent_pair.item1.Position.y > talent_pair.item2.Position.y ? talent_pair.item2 : talent_pair.item1;
        }
        else
        {
            shared_talent_high = talent_pair.item1.Position.x > talent_pair.item2.Position.x ? talent_pair.item1 : talent_pair.item2;
            shared_talent_low = talent_pair.item1.Position.x > talent_pair.item2.Position.x ? talent_pair.item2 : talent_pair.item1;
        }

        // Index order follows the rotation. t_rot 0 or 90 gives (high, low), while 180 or 270
        // gives (low, high); the 270 example above therefore stores the low index first.
        new_connector.LongSidePairIndices = t_rot < 180f?   (shared_talent_high.Index, shared_talent_low.Index) : 
                                                            (shared_talent_low.Index, shared_talent_high.Index);

        new_connector.transform.rotation = Quaternion.Euler(0, 0, t_rot);
        return new_connector;
    }

    /// <summary>
    /// Returns a T-piece under TPieceConnectorsParent when from lists to as the first item of a
    /// T-piece pair. Otherwise it returns a short direct, long direct or corner piece under
    /// OtherConnectorsParent, chosen by grid distance. Any other distance logs an error and returns
    /// null.
    /// </summary>
    public TalentConnector CreateConnectorStub(Talent from, Talent to)
    {
        TalentConnector new_connector = null;

        Vector2 global_direction = to.Position - from.Position;
        Vector2 normalized_direction = global_direction.normalized;

        // --- T Pieces --- 
        // Talents that share lanes are connected by a
        // long-line part AND a corner, where the corner is
        // placed on the outside 

        (Talent item1, Talent item2) talent_pair = from.GetTPieceConnectionPairs().FirstOrDefault(p => p.Item1 == to);

        // FirstOrDefault on a tuple sequence yields (null, null) when nothing matches, so both
        // items are checked.
        if(talent_pair.item1 != null && talent_pair.item2 != null)
        {
            new_connector = GetTPieceConnectorStub(from, to, talent_pair.item2);
            new_connector.transform.SetParent(TPieceConnectorsParent);
            return new_connector;
        }
           
        // --- Other Connectors ---
        int dist_x = Mathf.Abs(Mathf.RoundToInt(global_direction.x / 125f));
        int dist_y = Mathf.Abs(Mathf.RoundToInt(global_direction.y / 125f));

        // Mathf.Sign returns 1 for zero, so a zero component counts as positive when a corner is
        // mirrored.
        int sign_x = (int)Mathf.Sign(global_direction.x);
        int sign_y = (int)Mathf.Sign(global_direction.y);

        if(dist_x + dist_y == 1)
        {
            new_connector = Instantiate(ShortDirect);         
            float rot = Vector2.SignedAngle(Vector2.right, normalized_direction);
            // Example: pointing left, SignedAngle is 180, and 180 % 180 is 0, the same rotation as
            // pointing right.
            new_connector.transform.rotation = Quaternion.Euler(0, 0, rot % 180);
            new_connector.transform.localScale = Vector3.one;
        }
        else if (dist_x + dist_y == 2)
        {
            // With a total of 2, a value of 2 on one axis means a straight double-length run,
            // while 1 and 1 means a diagonal step drawn as a corner.
            bool is_long_direct = dist_x > 1 || dist_y > 1;

            if (is_long_direct)
            {
                new_connector = Instantiate(LongDirect);
                float rot = Vector2.SignedAngle(Vector2.right, normalized_direction);
                new_connector.transform.rotation = Quaternion.Euler(0, 0, rot % 180);
                new_connector.transform.localScale = Vector3.one;
            }
            else
            {
                new_connector = Instantiate(ShortCorner);
                // The corner is mirrored by the signs of the offset. Example: offset (125,-125)
                // gives scale (1,-1,1).
                new_connector.transform.localScale = new Vector3(sign_x, sign_y, 1);

                // Rotation is 0 when from's primary connection is North or South, and 180 for any
                // other direction.
                float rot = from.PrimaryConnectionDirection == Direction.North || from.PrimaryConnectionDirection == Direction.South ? 0 : 180;
                new_connector.transform.rotation = Quaternion.Euler(0, 0, rot);
            }
        }

        // Totals of 0, or of 3 and more, leave new_connector null.
        if(new_connector == null)
        {
            Debug.LogError("Unsupported connection of distance " + global_direction);
            return null;
        }
        else
        {
            new_connector.transform.SetParent(OtherConnectorsParent);
            return new_connector;
        }        
    }

    public void RequestFullRefresh()
    {
        shouldRefreshNextFrame = true;
    }

    /// <summary>
    /// Tile structures also get OnTilePlaced hooked up for debug boxes.
    /// </summary>
    void OnTalentStructureCreated(TalentStructure talent_structure)
    {
        if(talent_structure is TileTalentStructure tss)
        {
            tss.OnTilePlaced.AddListener(OnTilePlaced);
        }

        MarkVisionDirty();
    }

    /// <summary>
    /// Returns null for a null talent, or for one whose stub is not in the index dictionary.
    /// </summary>
    public TreeTalentStub GetTalentStub(Talent talent)
    {
        if(talent == null)
        {
            return null;
        }
        if(!currentTalentStubsByIndex.ContainsKey(talent.Index))
        {
            return null;
        }
        return currentTalentStubsByIndex[talent.Index];
    }

    #endregion

    #region Scroll View

    /// <summary>
    /// Zoom from the wheel and the zoom buttons is added to the scroll rect's current x scale,
    /// clamped to 0.3 to 1, and ignored while a focus tween is stored. Any change to
    /// ScrollPanelScale, including one from RequestFocusOnTalent's zoom tween, is pushed below to
    /// the scroll rect and the stub lighting.
    /// </summary>
    void UpdateScrolling()
    {
        float zoom = Input.GetAxis("Mouse ScrollWheel");

        bool zoom_out = InputManager.TalentedActionSet.ZoomOut.IsPressed;
        bool zoom_in = InputManager.TalentedActionSet.ZoomIn.IsPressed;

        // Uses the non-short-circuit |; since all three operands are plain bools, the result is
        // the same as with ||.
        if (Mathf.Abs(zoom) > 0f | zoom_out | zoom_in)
        {
            if(FocusTween == null)
            {
                float scroll_speed = 50f * SaveManager.GetZoomSpeed();
                // Button speed uses unscaledDeltaTime, which ignores Time.timeScale, while the
                // wheel term uses Time.deltaTime.
                float button_scroll_speed = 2 * Time.unscaledDeltaTime * SaveManager.GetZoomSpeed();
                float current_scale_x = TalentScrollRect.transform.localScale.x;

                // Example: zoom speed 1, wheel idle, zoom_in held, unscaled delta 0.02 and current
                // scale 0.5 give input 0.04 and a new scale of 0.54.
                float input = zoom * scroll_speed * Time.deltaTime;

                if (zoom_out)
                {
                    input -= button_scroll_speed;
                }

                if (zoom_in)
                {
                    input += button_scroll_speed;
                }

                ScrollPanelScale = Mathf.Clamp(current_scale_x + input, MIN_ZOOM_SCALE, MAX_ZOOM_SCALE);
            }           
        }
        
        // Comparing against the previous scale lets a tweened ScrollPanelScale take effect even
        // when no input was handled.
        if (PreviousScrollPanelScale != ScrollPanelScale)
        {
            TalentScrollRect.transform.localScale = Vector3.one * ScrollPanelScale;

            for(int i = 0; i < currentTalentStubs.Count; i++)
            {
                currentTalentStubs[i].RefreshTalentLighting(ScrollPanelScale);
            }

            MarkVisionDirty();
            PreviousScrollPanelScale = ScrollPanelScale;
        }
    }

    #endregion

    #region Vision

    /// <summary>
    /// Rebuilds ContentBounds from every revealed stub, padding each by 100 units on x and y; it
    /// does nothing while clamping is off. The talent argument is not read.
    /// </summary>
    void OnTalentRevealed(Talent talent)
    {
        if(!ContentClampingEnabled)
        { return; }

        List<TreeTalentStub> talent_stubs = currentTalentStubs.Where(s => s.IsRevealed).ToList();
        if(talent_stubs.Count <= 0)
        {
            Debug.LogError("Talent Revealed but no stub to match?");
            return;
        }

        // Starts at the first stub with zero size, so Encapsulate grows from a real point rather
        // than from the origin.
        Bounds new_bounds = new Bounds(talent_stubs[0].transform.localPosition, Vector3.zero);

        // Example: stubs at (0,0) and (250,0) give a size of (450,200). With contentPanel at p,
        // ContentBounds then spans from p minus that size up to p.
        for (int i = 0; i < talent_stubs.Count; i++)
        {
            TreeTalentStub talent_stub = talent_stubs[i];

            new_bounds.Encapsulate(talent_stub.transform.localPosition + new Vector3(100, 100, 0));
            new_bounds.Encapsulate(talent_stub.transform.localPosition - new Vector3(100, 100, 0));
        }           

        // Since bounds are centered, I need to re-center to actual bounds based on left bottom pos
        ContentBounds = new Bounds(contentPanel.transform.localPosition - new_bounds.size / 2f, new_bounds.size);
    }

    /// <summary>
    /// Clamps x and y of contentPanel.localPosition to ContentBounds separately and leaves z
    /// unchanged.
    /// </summary>
    void ConstrainContent()
    {
        if (!ContentClampingEnabled)
        { return; }

        Vector3 current_pos = contentPanel.localPosition;

        if (current_pos.x < ContentBounds.min.x)
        {
            current_pos.x = ContentBounds.min.x;
        }
        if (current_pos.x > ContentBounds.max.x)
        {
            current_pos.x = ContentBounds.max.x;
        }

        if (current_pos.y < ContentBounds.min.y)
        {
            current_pos.y = ContentBounds.min.y;
        }
        if (current_pos.y > ContentBounds.max.y)
        {
            current_pos.y = ContentBounds.max.y;
        }

        contentPanel.localPosition = current_pos;
    }

    /// <summary>
    /// A call during a running pass only sets the stacked flag, so the current pass is not reset
    /// midway.
    /// </summary>
    public void MarkVisionDirty()
    {
        if(visionDirty) 
        {
            stackedPendingVisionDirty = true; return; 
        }

        PrepareDirtyVisionStack();
    }

    /// <summary>
    /// Restarts at index 0 and moves priority stubs (on screen, or connected to an on-screen stub)
    /// to the front. OrderByDescending is stable, so order inside each group is kept; the result is
    /// a new list.
    /// </summary>
    void PrepareDirtyVisionStack()
    {
        previousVisionEndIndex = 0;
        visionDirty = true;      
        currentTalentStubs = currentTalentStubs.OrderByDescending(s => IsPriorityRefreshTalentStub(s)).ToList();     
    }

    bool IsPriorityRefreshTalentStub(TreeTalentStub talent_stub)
    {
        return talent_stub.IsOnScreen || talent_stub.AnyConnectedTalentStubIsOnScreen();
    }

    /// <summary>
    /// Updates stubs in batches from previousVisionEndIndex onward and resumes the next frame. If a
    /// mark is stacked, the pass re-sorts and restarts on reaching the first non-priority stub or
    /// the end of the list, so priority stubs are updated first.
    /// </summary>
    void UpdateVision()
    {
        if(currentTalentStubs.Count == 0)
        { return; }

        int end_index = currentTalentStubs.Count - 1;
        // Example: the first reveal after showing allows 100 stubs per frame; otherwise the limit
        // is 300.
        int max_icons_updated_per_frame = firstRevealAfterShown ? MAX_UPDATE_PER_FRAME_FIRST_REVEAL : MAX_UPDATE_PER_FRAME;

        // Restarts the stacked pass, recursing only while this frame's iterations are within the
        // captured limit. Otherwise visionDirty stays set and Update continues the new pass next
        // frame.
        void PrepareAndActivateStackedPendingVisionRefresh()
        {
            PrepareDirtyVisionStack();
            stackedPendingVisionDirty = false;
            firstRevealAfterShown = false;

            if (visionIterationsThisFrame <= max_icons_updated_per_frame)
            {
                UpdateVision();
            }
        }

        // Subtracts work already done this frame. Example: a 300 limit with 120 already done
        // leaves 180.
        max_icons_updated_per_frame = Mathf.Max(0, max_icons_updated_per_frame - visionIterationsThisFrame);

        int new_end_index = previousVisionEndIndex + max_icons_updated_per_frame;
        if (new_end_index > end_index)
        {
            new_end_index = end_index;
        }

        for (int i = previousVisionEndIndex; i <= new_end_index; i++)
        {
            TreeTalentStub talent_stub = currentTalentStubs[i];

            // Null entries, which include destroyed Unity objects, are skipped without counting
            // toward the budget.
            if (talent_stub == null)
            { continue; }

            if(stackedPendingVisionDirty)
            {
                // A stacked mark stops the pass at the first non-priority stub; the rest are
                // skipped, re-sorted and restarted.
                if (!IsPriorityRefreshTalentStub(talent_stub))
                {
                    // A new stack will re-prioritize the talent stubs to refresh first again?
                    PrepareAndActivateStackedPendingVisionRefresh();
                    return;
                }
            }

            talent_stub.UpdateVisiblityState();
            visionIterationsThisFrame++;
        }

        previousVisionEndIndex = new_end_index;

        // At the end of the list, a stacked mark starts a new pass. Otherwise the pass finishes
        // and the first-reveal batch limit no longer applies.
        if (previousVisionEndIndex >= end_index)
        {
            if(stackedPendingVisionDirty)
            {
                PrepareAndActivateStackedPendingVisionRefresh();
                return;
            }

            visionDirty = false;
            firstRevealAfterShown = false;
        }
    }

    /// <summary>
    /// Picks the active stub with the smallest ScreenRatioThisFrame square magnitude. The starting
    /// value of 1000 also acts as a cutoff: a stub at 1000 or more is never picked, and null is
    /// returned if none qualify.
    /// </summary>
    public Talent GetTalentClosestToPanCenter()
    {
        float smallest_sqr_dist = 1000f;
        TalentStub closest_stub = null;

        for (int i = 0; i < currentTalentStubs.Count; i++)
        {
            TreeTalentStub talent_stub = currentTalentStubs[i];

            if (!talent_stub.gameObject.activeInHierarchy)
            { continue; }

            // Takes zoom into account
            float this_dist = talent_stub.ScreenRatioThisFrame.sqrMagnitude;

            if (this_dist < smallest_sqr_dist)
            {
                smallest_sqr_dist = this_dist;
                closest_stub = talent_stub;
            }
        }

        if (closest_stub == null)
        {
            return null;
        }

        return closest_stub.TargetTalent;
    }

    #endregion

    #region Refreshing

    /// <summary>
    /// Refreshes one talent's stub and the stub of each of its Connections.
    /// </summary>
    void Refresh(Talent talent)
    {
        RefreshTalentStub(talent);

        for (int i = 0; i < talent.Connections.Count; i++)
        {
            RefreshTalentStub(talent.Connections[i]);
        }
    }

    /// <summary>
    /// Does nothing while hidden. Otherwise it refreshes the stub of every talent in
    /// TalentsByPosition, then sets the point counter and hint text from TalentPointsRemaining.
    /// </summary>
    void Refresh()
    {
        if (Hidden)
        { return; }

        List<Talent> talents = talentManager.TalentsByPosition.Values.ToList();
        
        for (int i = 0; i < talents.Count; i++)
        {
            Talent talent = talents[i];
            RefreshTalentStub(talent);
        }

        TalentsText.text = runManager.TalentPointsRemaining.ToString();

        if (runManager.TalentPointsRemaining > 0)
        {
            TutorialText.text = "(Click A Talent To Learn It)";
        }
        else
        {
            TutorialText.text = "(Click the button in the top right to go to the next day)";
        }
    }

    /// <summary>
    /// Finds the stub by Talent.Index in the list. A talent that is no longer shown has its stub
    /// removed from both collections and then destroyed. A shown talent without a stub gets a new
    /// one under contentPanel at unit scale. Dictionary.Add throws on a duplicate index, so the two
    /// collections must stay in step.
    /// </summary>
    void RefreshTalentStub(Talent talent)
    {
        TreeTalentStub talent_icon = currentTalentStubs.FirstOrDefault(s => s.TargetTalent.Index == talent.Index);

        if (!talent.GetIsShown())
        {
            if (talent_icon != null)
            {
                currentTalentStubsByIndex.Remove(talent_icon.TargetTalent.Index);
                currentTalentStubs.Remove(talent_icon);              
                talent_icon.RemoveLightAndDestroy();                
            }
            return;
        }

        if (talent_icon == null)
        {
            talent_icon = Instantiate(TalentStubPrefab);
            talent_icon.transform.SetParent(contentPanel.transform);
            talent_icon.transform.localScale = Vector3.one;

            // Hover events from the stub are routed to the tooltip methods below.
            talent_icon.OnTalentHovered.AddListener(a => HoverTalent(a));
            talent_icon.OnTalentDehovered.AddListener(c => DehoverTalent(c));

            currentTalentStubs.Add(talent_icon);
            currentTalentStubsByIndex.Add(talent.Index, talent_icon);
        }

        // Both new and existing stubs receive the talent through RequestRefreshForTalent.
        talent_icon.RequestRefreshForTalent(talent);
    }

    #endregion

    #region Tooltips

    public void HoverTalent(Talent talent)
    {
        SetTooltipTalent(talent);
    }

    public void DehoverTalent(Talent talent)
    {
        ClearTooltipTalent(talent);
    }

    /// <summary>
    /// Acts only with gamepad input, where selection drives the tooltip; mouse input uses hover
    /// instead.
    /// </summary>
    public void SelectTalentStub(TalentStub talent_stub)
    {
        if (!InputManager.GamepadInputEnabled)
        { return;}

        SetTooltipTalent(talent_stub.TargetTalent);
        OnTalentStubSelected.Invoke(talent_stub);
    }

    public void DeselectTalent(Talent talent)
    {
        if (!InputManager.GamepadInputEnabled)
        { return; }

        ClearTooltipTalent(talent);
    }

    /// <summary>
    /// Sets nothing while the day-end or wave-end panel is shown. Ability-granting talents go to
    /// the ability tooltip along with their purchased state, and other talents become the hovered
    /// talent of the talent tooltip.
    /// </summary>
    void SetTooltipTalent(Talent talent)
    {
        if (DayEndPanel.Shown)
        { return; }

        if (WavesEndPanel.Shown)
        { return; }

        if (talent is AbilityGainTalent agt)
        {
            GetAbilityTooltipPanel().SetAbility(agt.AbilityToGain, agt.Purchased);
        }
        else
        {
            GetTalentTooltipPanel().CurrentlyHoveredTalent = talent;
        }
    }

    /// <summary>
    /// A talent tooltip is cleared only if this talent is still the hovered one, so dehovering an
    /// old talent after hovering a new one keeps the new tooltip. The ability tooltip is cleared
    /// without that check.
    /// </summary>
    public void ClearTooltipTalent(Talent talent)
    {
        if (talent is AbilityGainTalent agt)
        {
            GetAbilityTooltipPanel().SetAbility(null, false);
        }
        else
        {
            if(GetTalentTooltipPanel().CurrentlyHoveredTalent == talent)
            { 
                GetTalentTooltipPanel().CurrentlyHoveredTalent = null; 
            }
        }
    }

    /// <summary>
    /// Clears both the gamepad and mouse variants of each tooltip, whatever the current input mode.
    /// </summary>
    public void ClearAllTooltips()
    {
        GamepadAbilityTooltipPanel.SetAbility(null, false);
        AbilityTooltipPanel.SetAbility(null, false);

        if (GamepadTalentTooltipPanel.CurrentlyHoveredTalent != null)
        {
            GamepadTalentTooltipPanel.CurrentlyHoveredTalent = null;
        }

        if (TalentTooltipPanel.CurrentlyHoveredTalent != null)
        {
            TalentTooltipPanel.CurrentlyHoveredTalent = null;
        }
    }

    /// <summary>
    /// The variant is chosen from the input mode at each call.
    /// </summary>
    public AbilityTooltipPanel GetAbilityTooltipPanel() => InputManager.GamepadInputEnabled ? GamepadAbilityTooltipPanel : AbilityTooltipPanel;
    public TalentTooltipPanel GetTalentTooltipPanel() => InputManager.GamepadInputEnabled ? GamepadTalentTooltipPanel : TalentTooltipPanel;

    #endregion

    #region Focus Requests

    /// <summary>
    /// Moves the content so the talent's stub lines up with the viewport's reference point, at 2500
    /// units per second unless overridden. It returns the move time in seconds, or 0 for a repeat
    /// request or one deferred because the stub does not exist yet.
    /// </summary>
    public float RequestFocusOnTalent(Talent talent, bool end_focus_manually = false, float zoom_level_override = -1f, float speed_override = -1f, bool clear_tooltips = true, bool move_instantly = false)
    {
        if(CurrentFocusRequest == talent)
        {
            return 0f;
        }

        TreeTalentStub stub = GetTalentStub(talent);

        if (stub == null)
        {
            NextFocusRequest = talent;
            NextFocusIsInstantMove = move_instantly;
            return 0f;
        }
        // Forces a layout pass so the stub and viewport positions are current before they are
        // read.
        Canvas.ForceUpdateCanvases();

        // The target is the negated sum of the viewport and stub local positions. Example:
        // viewport at (-400,-300) and stub at (500,200) give a content target of (-100,100).
        Vector2 half_viewport_size = TalentScrollRect.viewport.localPosition;
        Vector2 local_pos = stub.RectTransform.localPosition;

        float x_pos = half_viewport_size.x + local_pos.x;
        float y_pos = half_viewport_size.y + local_pos.y;

        Vector2 new_content_position = new Vector2(-x_pos, -y_pos);

        float scroll_speed = speed_override > 0f? speed_override : 2500;
        float dist = Vector2.Distance(new_content_position, TalentScrollRect.content.localPosition);

        // Example: a 1250-unit move at 2500 units per second takes 0.5 seconds.
        float tween_time = dist / scroll_speed;

        CurrentFocusRequest = talent;

        if (move_instantly)
        {
            // An instant move sets the position directly and clears CurrentFocusRequest at once;
            // no tween is created or killed.
            TalentScrollRect.content.transform.localPosition = new_content_position;
            CurrentFocusRequest = null;
        }
        else 
        {
            // Kills any earlier tween before replacing it. SetUpdate(true) makes the new tween
            // ignore Time.timeScale, so it still moves while the game is paused.
            FocusTween?.Kill();
            FocusTween = TalentScrollRect.content.DOLocalMove(new_content_position, tween_time).SetUpdate(true);
            FocusTween.onComplete += () => 
            {
                // With end_focus_manually, CurrentFocusRequest and FocusTween stay set after the
                // tween ends, so zoom input stays blocked until the caller calls ClearFocusTween.
                if (end_focus_manually)
                { return; }

                OnFocusTweenComplete.Invoke();
                ClearFocusTween();
            };
        }

        // Only a value strictly between 0.3 and 1 starts a zoom tween, which runs over half the
        // move time; the -1 default and both limits leave the zoom alone.
        if(zoom_level_override > MIN_ZOOM_SCALE && zoom_level_override < MAX_ZOOM_SCALE)
        {      
            DOTween.To(() => ScrollPanelScale, x => ScrollPanelScale = x, zoom_level_override, tween_time / 2f).SetUpdate(true);
        }

        if (clear_tooltips)
        {
            ClearAllTooltips();
        }

        NextFocusRequest = null;
        NextFocusIsInstantMove = false;

        return tween_time;
    }

    /// <summary>
    /// Logs an error and returns if no tween is stored. Otherwise it forgets the target and the
    /// tween so zoom input and repeat focus requests work again; the tween itself is not killed.
    /// </summary>
    public void ClearFocusTween()
    {
        if(FocusTween == null)
        {
            Debug.LogError("Trying to clear the focus tween when no tween is in progress");
            return;
        }

        CurrentFocusRequest = null;
        FocusTween = null;       
    }

    #endregion

    #region Navigation

    /// <summary>
    /// Before the run is over, unspent points bring up a confirmation, and confirming it continues
    /// and silences later warnings. Otherwise the panel continues directly.
    /// </summary>
    public void OnOkPressed()
    {
        if(levelManager.CurrentLevelPhase != LevelPhase.RunOver && !unspentTalentPanelDismissed && runManager.TalentPointsRemaining > 0)
        {
            string warning_label = Manager.Get<LocalizationManager>().GetLocalizedValue("General-UnspentTalentPoints");
            uiManager.GetPanel<ConfirmationPopupPanel>().Show(warning_label,
                                                              DismissUnspentTalentPointPanelAndContinueToNextDay,
                                                              null);
        }
        else
        {
            ContinueToNextDay();
        }
    }

    private void DismissUnspentTalentPointPanelAndContinueToNextDay()
    {
        unspentTalentPanelDismissed = true;
        ContinueToNextDay();
    }

    #endregion

    #region Hide and Show

    /// <summary>
    /// Acts only when hidden. The first show forces a refresh, and every show marks a first reveal,
    /// which lowers the vision batch size.
    /// </summary>
    public override void Show()
    {
        if (!Hidden)
        {
            return;
        }

        // Only Show unloads unused assets; ShowFast skips this step.
        Resources.UnloadUnusedAssets();

        firstRevealAfterShown = true;
        if (!hasRefreshed)
        {
            RequestFullRefresh();
        }

        base.Show();
        RefreshForShow();
    }

    public override void ShowFast(bool force = false)
    {
        if(!Hidden)
        { return; }

        firstRevealAfterShown = true;
        if (!hasRefreshed)
        {
            RequestFullRefresh();
        }

        base.ShowFast(force);
        RefreshForShow();
    }

    /// <summary>
    /// Shared by Show and ShowFast. It toggles the next-night button, re-enables the scroll rect
    /// that Hide turned off, starts a vision pass if none is running, and shows the tree content
    /// only when the character can gain talent points.
    /// </summary>
    void RefreshForShow()
    {
        NextNightButton.SetActive(talentManager.CanManuallyProgressFromTalentTree);

        TalentScrollRect.gameObject.SetActive(true);
       
        if (!visionDirty)
        {
            MarkVisionDirty();
        }

        contentPanel.gameObject.SetActive(runManager.CharacterSheet.CanGainTalentPoints);
    }

    /// <summary>
    /// Marking vision dirty here still takes effect while hidden, because Update runs vision before
    /// its Hidden check.
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        TalentScrollRect.gameObject.SetActive(false);
        MarkVisionDirty();
        ClearAllTooltips();
    }

    /// <summary>
    /// Starts the next day only while a run is in progress, then hides the panel either way.
    /// </summary>
    public void ContinueToNextDay()
    {
        if (levelManager.RunInProgress)
        {
            levelManager.StartDay();
        }
        Hide();
    }

    #endregion
}
