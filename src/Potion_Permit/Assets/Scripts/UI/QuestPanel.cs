/*
 * Each frame, mirrors one of the run's two quests into text and a progress bar. The panel hides
 * when that quest is null or no run is in progress.
 */
using UnityEngine;
using UIModule;
using TMPro;
using UnityEngine.UI;

public class QuestPanel : Panel
{
	public int QuestIndex;
	public TMP_Text QuestDescription;
	public TMP_Text QuestProgress;
	public Slider QuestProgressBar;

	RunManager runManager;
	LevelManager levelManager;

	protected override void Awake()
	{
		base.Awake();
		runManager = Manager.Get<RunManager>();
		levelManager = Manager.Get<LevelManager>();
	}

    protected override void Update()
	{
		base.Update();

		// QuestIndex 0 selects CurrentQuest; any other value selects CurrentSecondQuest.
		Quest quest = QuestIndex == 0 ? runManager.CurrentQuest : runManager.CurrentSecondQuest;
		if (quest == null || !levelManager.RunInProgress)
        {
			Hide();
			return;
        }

		Show();
		QuestDescription.text = quest.QuestDescription;
		QuestProgress.text = quest.QuestProgress;
		QuestProgressBar.value = quest.QuestProgressRatio;
	}
}
