/*
 * End-of-wave summary for Waves mode. It appears when a PostDaySequence ends during a Waves run
 * and is dismissed by Enter or the Confirm action. While it is shown, Update redraws the talent
 * points, waves survived, one stub per pending enemy pack and one stub per hex threshold every
 * frame. Hovering pack and hex stubs drives their tooltip panels, and each dehover hides a tooltip
 * only if it still shows that stub's item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using InControl;

public class WavesEndPanel : Panel
{
    private GameSequenceManager gameSequenceManager;
    private RunManager runManager;
    private LevelManager levelManager;

    private WavesModeManager wavesModeManager;
    public EnemyPackTooltipPanel EnemyPackTooltipPanel;
    public HexTooltipPanel HexTooltipPanel;

    public TMP_Text TalentsGainedText;
    public TMP_Text WaveSurvivedText;

    public List<EnemyPackStub> EnemyPackStubs = new List<EnemyPackStub>();
    public List<HexStub> HexStubs = new List<HexStub>();

    protected override void Awake()
    {
        base.Awake();

        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        wavesModeManager = Manager.Get<WavesModeManager>();

        gameSequenceManager = Manager.Get<GameSequenceManager>();

        for (int i = 0; i < this.EnemyPackStubs.Count; i++)
        {
            EnemyPackStub enemyPackStub = this.EnemyPackStubs[i];
            // Stub hover events are wired once in Awake; each stub passes its own pack or hex to
            // the handler.
            enemyPackStub.OnEnemyPackHovered.AddListener(OnEnemyPackHovered);
            enemyPackStub.OnEnemyPackDehovered.AddListener(OnEnemyPackDehovered);
        }

        for (int i = 0; i < this.HexStubs.Count; i++)
        {
            HexStub hexStub = this.HexStubs[i];
            hexStub.OnHexStubHovered.AddListener(OnHexHovered);
            hexStub.OnHexStubDehovered.AddListener(OnHexDehovered);
        }
    }

    /// <summary>
    /// Registered in Start, after all Awake calls have run.
    /// </summary>
    private void Start()
    {
        this.gameSequenceManager.OnSequenceEnded.AddListener(this.OnGameSequenceComplete);
    }

    public void OnEnemyPackHovered(EnemyPack enemy_pack)
    {
        this.EnemyPackTooltipPanel.ShowEnemyPack(enemy_pack);
    }

    /// <summary>
    /// Hides only if the tooltip still shows this pack, so a late dehover from a stub that has
    /// already lost the tooltip to another one leaves the newer tooltip open.
    /// </summary>
    public void OnEnemyPackDehovered(EnemyPack enemy_pack)
    {
        if (this.EnemyPackTooltipPanel.CurrentEnemyPack != enemy_pack)
        {
            return;
        }
        this.EnemyPackTooltipPanel.Hide();
    }

    public void OnHexHovered(HexStub hex_stub)
    {
        // A stub without a hex is shown as locked together with the wave needed to unlock it.
        if (hex_stub.CurrentHex == null)
        {
            this.HexTooltipPanel.ShowLockedHex(hex_stub.WaveRequirement);
            return;
        }
        this.HexTooltipPanel.ShowHex(hex_stub.CurrentHex);
    }

    public void OnHexDehovered(HexStub hex_stub)
    {
        if (this.HexTooltipPanel.CurrentHex != hex_stub.CurrentHex)
        {
            return;
        }
        this.HexTooltipPanel.Hide();
    }

    /// <summary>
    /// Ignores every sequence except PostDaySequence, and any run that is not in Waves mode.
    /// </summary>
    private void OnGameSequenceComplete(GameSequence _game_sequence)
    {
        if (!(_game_sequence is PostDaySequence))
        {
            return;
        }
        if (this.runManager.GameMode != GameMode.Waves)
        {
            return;
        }
        this.Show();
    }

    protected override void Update()
    {
        base.Update();
        if (this.Shown)
        {
            RefreshPanel();
            // Enter on the keyboard and the Confirm action both close the panel.
            if (Input.GetKeyDown(KeyCode.Return) || InputManager.TalentedActionSet.Confirm.WasPressed)
            {
                this.OnContinuePressed();
            }
        }
    }

    private void RefreshPanel()
    {
        // These labels are built from fixed English text rather than localized templates.
        this.TalentsGainedText.text = this.runManager.TalentPointsRemaining + " Talents Points";
        this.WaveSurvivedText.text = "Wave " + this.wavesModeManager.TotalWavesComplete + " Survived!";
        for (int index0 = 0; index0 < this.EnemyPackStubs.Count; index0++)
        {
            EnemyPackStub enemyPackStub = this.EnemyPackStubs[index0];
            // Stubs beyond the number of pending packs are hidden; the rest are activated and
            // rebound each frame.
            if (this.wavesModeManager.CurrentPendingEnemyPacks.Count <= index0)
            {
                enemyPackStub.gameObject.SetActive(false);
                continue;
            }
            enemyPackStub.gameObject.SetActive(true);
            enemyPackStub.Refresh(this.wavesModeManager.CurrentPendingEnemyPacks[index0]);
        }
        // Thresholds are taken by stub position, so there must be at least as many threshold
        // values as HexStubs.
        List<int> hexThresholds = this.wavesModeManager.GetHexThresholds().Values.ToList();
        for (int index0 = 0; index0 < this.HexStubs.Count; index0++)
        {
            HexStub hexStub = this.HexStubs[index0];
            hexStub.WaveRequirement = hexThresholds[index0];
            // Stubs beyond the active hexes get null, which shows as a locked hex when hovered.
            if (this.wavesModeManager.ActiveHexes.Count <= index0)
            {
                hexStub.Refresh(null);
                continue;
            }
            hexStub.Refresh(this.wavesModeManager.ActiveHexes[index0]);
        }
    }

    public void OnContinuePressed()
    {
        this.Hide();
    }
}
