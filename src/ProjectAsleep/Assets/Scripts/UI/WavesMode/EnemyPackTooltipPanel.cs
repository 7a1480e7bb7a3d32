/*
 * A tooltip for one EnemyPack. ShowEnemyPack ignores null; otherwise it stores the pack, fills
 * name, description, rarity and icon, tints them with the pack colour, and shows the panel. Every
 * frame Update hides the panel once the stored pack is not in
 * WavesModeManager.CurrentPendingEnemyPacks, so the tooltip closes when its pack leaves the
 * pending list.
 */
using Febucci.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyPackTooltipPanel : Panel
{
    public TMP_Text EnemyPackName;
    public TMP_Text EnemyPackDescription;
    public TMP_Text EnemyPackRarity;

    public Image EnemyPackIcon;

    public Image EnemyPackBacking;

    public EnemyPack CurrentEnemyPack;

    private WavesModeManager wavesModeManager;

    protected override void Awake()
    {
        base.Awake();

        wavesModeManager = Manager.Get<WavesModeManager>();
    }

    public void ShowEnemyPack(EnemyPack enemy_pack)
    {
        if (enemy_pack == null)
        {
            return;
        }

        CurrentEnemyPack = enemy_pack;

        EnemyPackName.text = enemy_pack.Name;
        EnemyPackDescription.text = enemy_pack.Description;
        // Rarity is shown as the enum member's name, not a localized string.
        EnemyPackRarity.text = enemy_pack.Rarity.ToString();

        EnemyPackIcon.sprite = enemy_pack.EnemyPackIcon;

        Color tint_color = EnemyPack.GetColorForEnemyPack(enemy_pack);

        EnemyPackName.color = tint_color;
        EnemyPackDescription.color = tint_color;
        EnemyPackRarity.color = tint_color;

        EnemyPackIcon.color = tint_color;
        EnemyPackBacking.color = tint_color;

        Show();
    }

    protected override void Update()
    {
        base.Update();

        // While CurrentEnemyPack is null, the Contains check fails unless the list holds a null,
        // so the panel stays hidden.
        if (wavesModeManager.CurrentPendingEnemyPacks.Contains(CurrentEnemyPack))
        {
            return;
        }

        Hide();
    }
}
