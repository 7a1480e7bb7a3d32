/*
 * Shows enemies in a grid where button i is paired with EnemyUnitPrefabs[i]. Awake wires clicks
 * and gamepad navigation for rows of five. Show locks each button whose enemy type name is missing
 * from the saved discovered list, then selects the first button. Selecting a button dims the
 * others and fills the info area with the enemy's sprite, health, speed and description, plus a
 * difficulty line chosen by its challenge level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

public class CompendiumEnemiesPanel : Panel
{
    [Header("Enemy Info")]
    public TMP_Text EnemyName;
    public Image EnemyImage;
    public TMP_Text EnemyHealthPoints;
    public TMP_Text EnemySpeed;
    public TMP_Text EnemyDescription;
    public TMP_Text EnemyDifficulty;

    [Header("Buttons")]
    public List<CompendiumEnemyButton> EnemyButtons = new List<CompendiumEnemyButton>();

    public List<EnemyUnit> EnemyUnitPrefabs = new List<EnemyUnit>();

    private const int ENEMIES_PER_ROW = 5;

    protected override void Awake()
	{
        base.Awake();

        for (int i = 0; i < EnemyButtons.Count; i++)
		{
            CompendiumEnemyButton enemy_button = EnemyButtons[i];

            enemy_button.OnClicked.AddListener(OnEnemyIndexClicked);

            // With five per row, button 7 is in column 2 of row 1. Up goes to button 2, and down
            // goes to 12 when 7 < Count - 5.
            int button_x = i % ENEMIES_PER_ROW;
            int button_y = Mathf.FloorToInt(i / ENEMIES_PER_ROW);

            Button button = enemy_button.GetComponent<Button>();
            // Navigation is a struct, so it is edited as a copy and assigned back below.
            Navigation navigation = button.navigation;

            if (button_x > 0)
                navigation.selectOnLeft = EnemyButtons[i - 1].GetComponent<Button>();
            if (button_x < ENEMIES_PER_ROW - 1)
                navigation.selectOnRight = EnemyButtons[i + 1].GetComponent<Button>();

            if (button_y > 0)
                navigation.selectOnUp = EnemyButtons[i - ENEMIES_PER_ROW].GetComponent<Button>();
            if (i < EnemyButtons.Count - ENEMIES_PER_ROW)
                navigation.selectOnDown = EnemyButtons[i + ENEMIES_PER_ROW].GetComponent<Button>();

            button.navigation = navigation;
        }
    }

    public override void Show()
    {
        base.Show();

        List<string> discovered_enemy_types = SaveManager.GetDiscoveredEnemies();

        for (int i = 0; i < EnemyButtons.Count; i++)
		{
            CompendiumEnemyButton enemy_pack_button = EnemyButtons[i];
            EnemyUnit enemy_unit = EnemyUnitPrefabs[i];

            // Compares against GetType().ToString(), which gives the type's full name, including
            // any namespace.
            if (!discovered_enemy_types.Contains(enemy_unit.GetType().ToString()))
                enemy_pack_button.SetEnemy(true, enemy_unit, i);
            else
                enemy_pack_button.SetEnemy(false, enemy_unit, i);
            
        }

        OnEnemyIndexClicked(0);
    }

    private void OnEnemyIndexClicked(int index)
	{
        for (int i = 0; i < EnemyButtons.Count; i++)
            EnemyButtons[i].CanvasGroup.alpha = (i == index) ? 1f : 0.5f;

        EnemyUnit enemy_unit = EnemyButtons[index].EnemyUnit;
        bool locked = EnemyButtons[index].Locked;

        // For a button that was never given an enemy, only the dimming above is applied and the
        // info area keeps what it showed before.
        if (enemy_unit == null)
            return;

        // The sprite is set before the locked check, so a locked enemy appears as a
        // half-transparent black silhouette.
        EnemyImage.sprite = EnemyUnitPrefabs[index].GetComponent<SpriteRenderer>().sprite;

        if (locked)
		{
            EnemyName.text = "???";
            EnemyHealthPoints.text = "???";
            EnemySpeed.text = "???";
            EnemyDescription.text = localizationManager.GetLocalizedValue("Compendium-EnemyUnlock");
            EnemyDifficulty.text = "";
            EnemyImage.color = new Color(0f, 0f, 0f, 0.5f);
            return;
        }

        EnemyName.text = enemy_unit.Name;
        EnemyImage.color = Color.white;

        EnemyHealthPoints.text = enemy_unit.MaxHealthPoints.ToString();
        EnemySpeed.text = enemy_unit.BaseMovementSpeed.ToString();
        EnemyDescription.text = enemy_unit.LongDescription;
        EnemyDifficulty.text = GetDifficultyTest(enemy_unit);
    }

    private string GetDifficultyTest(EnemyUnit enemy_unit)
	{
        // Starts from the Sometimes text and fills its placeholder for each level. Starter swaps
        // in the Always text instead, and any level not listed returns the Sometimes text with its
        // placeholder unfilled.
        string difficulty_text = localizationManager.GetLocalizedValue("Compendium-EnemyDifficultySometimes");

        switch (enemy_unit.ChallengeLevel)
		{
            case EnemyChallengeLevel.Starter:
                difficulty_text = localizationManager.GetLocalizedValue("Compendium-EnemyDifficultyAlways");
                break;
            case EnemyChallengeLevel.Easy:
                difficulty_text = string.Format(difficulty_text, "2/5");
                break;
            case EnemyChallengeLevel.Medium:
                difficulty_text = string.Format(difficulty_text, "10");
                break;
            case EnemyChallengeLevel.Hard:
                difficulty_text = string.Format(difficulty_text, "15");
                break;
        }

        return difficulty_text;
    }
}
