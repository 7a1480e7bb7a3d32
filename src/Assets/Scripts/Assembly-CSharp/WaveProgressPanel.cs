/*
 * Shows the Waves-mode HUD: the next wave number, one icon per pending enemy pack tinted by pack
 * colour and marked once spawned, and a slider for time until the next automatic pack spawn. Awake
 * collects the manager references and deactivates the panel unless the game mode is Waves, either
 * at once or when the mode is set later. It also hooks hover events on each wave backing icon to
 * show the pack tooltip. Update redraws everything from WavesModeManager each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using TMPro;

public class WaveProgressPanel : Panel
{
    #region Exposed Properties

    public EnemyPackTooltipPanel EnemyPackTooltipPanel;

    public TMP_Text CurrentWaveText;
    public List<Image> WaveCompletionIcons = new List<Image>();
    public List<Image> WaveIcons = new List<Image>();
    public List<Image> WaveBackingIcons = new List<Image>();

    public RectTransform GameSpeedStub;
    public Vector3 GameSpeedStubPosition;

    public Slider NextAutoSpawnProgress;

    [Header("Background Variants")]
    public Sprite IncompleteBackground;
    public Sprite CompleteBackground;

    #endregion

    #region Internal Properties

    private WavesModeManager wavesModeManager;
    private RunManager runManager;
    private LevelManager levelManager;

    public override bool ShownByDefault
    {
        get
        {
            return true;
        }
    }

    #endregion
    
    protected override void Awake()
    {
        base.Awake();

        this.wavesModeManager = Manager.Get<WavesModeManager>();
        this.runManager = Manager.Get<RunManager>();
        this.levelManager = Manager.Get<LevelManager>();

        // The game mode may already be set before this panel wakes, so the handler is either
        // called directly or registered for later.
        if (this.runManager.GameModeIsSet)
        {
            OnGameModeSet(runManager.GameMode);
        }
        else
        {
            this.runManager.OnGameModeSet.AddListener(OnGameModeSet);
        }

        // Each WaveBackingIcons entry needs a ButtonStub. The index is copied into i because a for
        // loop's variable is shared by all closures; without the copy every handler would see the
        // final count.
        for (int index0 = 0; index0 < this.WaveBackingIcons.Count; index0++)
        {
            int i = index0;
            ButtonStub buttonStub = this.WaveBackingIcons[i].GetComponent<ButtonStub>();
            buttonStub.OnButtonStubHovered.AddListener(delegate ()
            {
                this.OnWaveBackingIconHovered(i);
            });
            buttonStub.OnButtonStubDehovered.AddListener(delegate ()
            {
                this.OnWaveBackingIconDehovered(i);
            });
        }

        // Hides the pack tooltip when the night completes so it does not stay on screen.
        this.levelManager.OnNightComplete.AddListener(this.OnNightComplete);
    }

    private void OnNightComplete()
    {
        this.EnemyPackTooltipPanel.Hide();
    }

    /// <summary>
    /// There can be more icons than pending packs, so hovers on unused icons are ignored.
    /// </summary>
    private void OnWaveBackingIconHovered(int index)
    {
        if (index < 0 || index >= this.wavesModeManager.CurrentPendingEnemyPacks.Count)
        {
            return;
        }
        EnemyPack enemyPack = this.wavesModeManager.CurrentPendingEnemyPacks[index];
        OnEnemyPackHovered(enemyPack);
    }

    private void OnWaveBackingIconDehovered(int index)
    {
        if (index < 0 || index >= this.wavesModeManager.CurrentPendingEnemyPacks.Count)
        {
            return;
        }
        EnemyPack enemyPack = this.wavesModeManager.CurrentPendingEnemyPacks[index];
        OnEnemyPackDehovered(enemyPack);
    }

    /// <summary>
    /// In Waves mode the game speed control is moved to the configured position; in any other mode
    /// the whole panel is deactivated.
    /// </summary>
    private void OnGameModeSet(GameMode game_mode)
    {
        if (game_mode == GameMode.Waves)
        {
            this.GameSpeedStub.anchoredPosition = this.GameSpeedStubPosition;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    protected override void Update()
    {
        base.Update();

        // "General-WaveX" is a localized format template that takes the next wave number as its
        // argument.
        string nextWaveNumberFormat = localizationManager.GetLocalizedValue("General-WaveX"); 
        this.CurrentWaveText.text = string.Format(nextWaveNumberFormat, this.wavesModeManager.NextWaveNumber);

        int waveProgress = this.wavesModeManager.PacksSpawnedThisWave; 

        // The loop runs over WaveCompletionIcons but indexes WaveIcons and WaveBackingIcons the
        // same way, so those lists must be at least as long. Icons beyond the pending packs keep
        // whatever they last showed.
        for (int index0 = 0; index0 < this.WaveCompletionIcons.Count; index0++)
        {
            Image waveCompletionIcon = this.WaveCompletionIcons[index0];
            Image waveBackingIcon = this.WaveBackingIcons[index0];
            Image waveIcon = this.WaveIcons[index0];
            if (this.wavesModeManager.CurrentPendingEnemyPacks.Count > index0)
            {
                EnemyPack enemyPack = this.wavesModeManager.CurrentPendingEnemyPacks[index0];
                Color enemyPackColor = EnemyPack.GetColorForEnemyPack(enemyPack);
                // A pack counts as complete when its index is below the packs spawned this wave.
                // For example, with 3 spawned, slots 0 to 2 get half alpha, the completion marker
                // and the complete background.
                bool complete = index0 < waveProgress;
                float alpha = complete ? 0.5f : 1;

                waveIcon.color = new Color(enemyPackColor.r, enemyPackColor.g, enemyPackColor.b, alpha);
                waveIcon.sprite = enemyPack.EnemyPackIcon;

                waveCompletionIcon.color = enemyPackColor;
                waveCompletionIcon.enabled = complete;

                waveBackingIcon.color = enemyPackColor;
                waveBackingIcon.sprite = complete ? CompleteBackground : IncompleteBackground; 
            }
        }

        // Progress is the time since the last spawn over the maximum gap; for example, 15 / 30
        // gives 0.5. It stays 0 when no time has elapsed, and the Slider clamps anything above its
        // range.
        float t = 0;
        if (this.wavesModeManager.timeSinceLastPackSpawn > 0)
        {
            t = this.wavesModeManager.timeSinceLastPackSpawn / (float)this.wavesModeManager.MaximumTimeBetweenPacks;
        }

        // Once five or more packs have spawned this wave, the bar is shown full.
        if (waveProgress >= 5)
        {
            t = 1;
        }
        this.NextAutoSpawnProgress.value = t;
    }

    public void OnEnemyPackHovered(EnemyPack enemy_pack)
    {
        this.EnemyPackTooltipPanel.ShowEnemyPack(enemy_pack);
    }

    public void OnEnemyPackDehovered(EnemyPack enemy_pack)
    {
        this.EnemyPackTooltipPanel.Hide();
    }
}
