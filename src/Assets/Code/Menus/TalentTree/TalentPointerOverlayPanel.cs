/*
 * Keeps a pool of 256 pointer stubs, created in Awake under this panel, and hands out the next one
 * each time the talent manager reveals a special talent. talentPointersUsed only grows, so once
 * all 256 are handed out, further reveals are ignored. Update keeps this panel's visibility in
 * step with the talent panel's. Hover, dehover and click on a pointer are forwarded to the talent
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentPointerOverlayPanel : Panel
{
	private List<TalentPointerStub> talentPointerStubPool = new List<TalentPointerStub>(256);

	[SerializeField]
	private TalentPointerStub talentPointerStubPrefab;

	[SerializeField]
	private Transform talentPointerOverlayPanelInFront;

	[SerializeField]
	private TalentPanel talentPanel;

	private TalentManager talentManager;

	private int talentPointersUsed;

	private const int TALENT_POINTER_STUB_POOL = 256;

	protected override void Awake()
	{
		talentManager = Manager.Get<TalentManager>();
		for (int i = 0; i < 256; i++)
		{
			TalentPointerStub talentPointerStub = UnityEngine.Object.Instantiate(talentPointerStubPrefab);
			talentPointerStub.transform.SetParent(base.transform);
			talentPointerStub.transform.localScale = Vector3.one;
			talentPointerStubPool.Add(talentPointerStub);
		}
		talentManager.OnTalentSpecialRevealed.AddListener(OnTalentSpecialRevealed);
		base.Awake();
	}

	protected override void Update()
	{
		base.Update();
		if (Hidden && talentPanel.Shown)
		{
			Show();
		}
		else if (Shown && talentPanel.Hidden)
		{
			Hide();
		}
	}

	/// <summary>
	/// Clears any old listeners before Initialise and rewiring, so each stub reports to this panel
	/// exactly once.
	/// </summary>
	private void OnTalentSpecialRevealed(Talent talent)
	{
		if (talentPointersUsed >= talentPointerStubPool.Count)
		{
			return;
		}
		TalentPointerStub talentPointerStub = talentPointerStubPool[talentPointersUsed];
		talentPointerStub.OnPointerStubHovered.RemoveAllListeners();
		talentPointerStub.OnPointerStubDehovered.RemoveAllListeners();
		talentPointerStub.OnPointerStubClicked.RemoveAllListeners();
		talentPointerStub.Initialise(talent, talentPanel, base.transform, talentPointerOverlayPanelInFront);
		talentPointerStub.OnPointerStubHovered.AddListener(OnTalentPointerHovered);
		talentPointerStub.OnPointerStubDehovered.AddListener(OnTalentPointerDehovered);
		talentPointerStub.OnPointerStubClicked.AddListener(OnTalentPointerClicked);
		talentPointersUsed++;
	}

	private void OnTalentPointerHovered(Talent talent)
	{
		talentPanel.HoverTalent(talent);
	}

	private void OnTalentPointerDehovered(Talent talent)
	{
		talentPanel.DehoverTalent(talent);
	}

	private void OnTalentPointerClicked(Talent talent)
	{
		// Clicking a pointer asks the talent panel to focus on its talent.
		talentPanel.RequestFocusOnTalent(talent, false, -1f, -1f, true, false);
	}
}
