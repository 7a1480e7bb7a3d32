/*
 * ClassLevelTalentChoiceStub shows one offered level-up talent with its name, tint and an "appears
 * in" line looked up by talent type, and forwards clicks. TalentChoicePanel fills its stubs from
 * DisplayChoice and mirrors the selected stub's talent into a tooltip. When a talent is picked, it
 * records it as the class's next level talent unlock, hides, and raises OnChoiceMade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UIModule;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClassLevelTalentChoiceStub : Stub
{
	public UnityEvent<Talent> OnTalentChosen = new UnityEvent<Talent>();
	public Button ChooseButton;
	public TreeTalentStub TreeTalentStub;
	public TMPro.TMP_Text TalentName;
	public TMPro.TMP_Text AppearsInDescriptor;

	public Talent TargetTalent;

	RunManager runManager;
	Dictionary<System.Type, string> appearsInDescriptionsByTalentType;

	private void Start()
	{
		runManager = Manager.Get<RunManager>();
		// Refresh reads this table, so it relies on Start having run first.
		appearsInDescriptionsByTalentType = runManager.CharacterClass.GetAppearsInDescriptionsByTalentType();
	}

	public void Refresh(Talent talent)
	{
		TalentName.text = talent.ReferenceName;
		TalentName.color = talent.TintColor;
		// A talent whose runtime type has no entry in the table throws KeyNotFoundException here.
		AppearsInDescriptor.text = appearsInDescriptionsByTalentType[talent.GetType()];

		TreeTalentStub.SetTalent(talent);
		TargetTalent = talent;
	}

	public void OnChosen()
	{
		OnTalentChosen.Invoke(TargetTalent);
	}
}

public class TalentChoicePanel : Panel
{
	public UnityEvent OnChoiceMade = new UnityEvent();
	public List<ClassLevelTalentChoiceStub> ChoiceOptions = new List<ClassLevelTalentChoiceStub>();
	public TalentTooltipPanel TalentTooltipPanel;

	RunManager runManager;

	protected override void Awake()
	{
		base.Awake();

		runManager = Manager.Get<RunManager>();

		for (int i = 0; i < ChoiceOptions.Count; i++)
		{
			ClassLevelTalentChoiceStub stub = ChoiceOptions[i];
			stub.OnTalentChosen.AddListener(OnTalentChosen);
			stub.TreeTalentStub.OnTalentHovered.AddListener(OnTalentHovered);
			stub.TreeTalentStub.OnTalentDehovered.AddListener(OnTalentDehovered);
		}
	}

	protected override void Update()
	{
		base.Update();

		if (Hidden)
		{
			return;
		}

        GameObject selected_object = EventSystem.current.currentSelectedGameObject;
        bool IndexIsSelected(int index)
        {
            if (selected_object == ChoiceOptions[index].ChooseButton.gameObject)
            {
                return true;
            }
            return false;
        }

        // Whichever stub's ChooseButton the EventSystem has selected pushes its talent to the
        // tooltip each frame. Nothing is cleared when no choice button is selected.
        for (int i = 0; i < ChoiceOptions.Count; i++)
		{
            if (IndexIsSelected(i))
            {
                OnTalentHovered(ChoiceOptions[i].TargetTalent);
            }
		}
	}

	public void DisplayChoice(List<Talent> choices)
	{
		for (int i = 0; i < ChoiceOptions.Count; i++)
		{
			ClassLevelTalentChoiceStub stub = ChoiceOptions[i];
			// Extra stubs are deactivated, and extra choices are ignored. With two choices and
			// three stubs, the third stub is hidden.
			if (choices.Count <= i)
			{
				stub.gameObject.SetActive(false);
			}
			else
			{
				stub.gameObject.SetActive(true);
				stub.Refresh(choices[i]);
			}
		}

		Show();
	}

	void OnTalentChosen(Talent talent)
	{
		runManager.CharacterClass.ClassData.SetNextClassLevelTalentUnlockChoice(talent);
		Hide();

		OnChoiceMade.Invoke();
	}

	public void OnTalentHovered(Talent talent)
	{
		TalentTooltipPanel.CurrentlyHoveredTalent = talent;
	}

	public void OnTalentDehovered(Talent talent)
	{
		// The tooltip is cleared whichever talent was dehovered.
		TalentTooltipPanel.CurrentlyHoveredTalent = null;
	}
}
