/*
 * Routes talent procs to a pool of TalentProcStub children. A proc is dropped when the run is
 * over, when the talent opts out of the animation or has no display icon, when the same talent
 * type already procced this frame, or when a stub already shows that type. Otherwise the first
 * stub that is not currently shown takes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerEventsPanel : Panel
{
	private TalentManager talentManager;
	private LevelManager levelManager;
	
	[SerializeField]
	private List<TalentProcStub> talentProcStubs = new();

	/// <summary>
	/// Holds the last Time.frameCount at which each talent type procced, used to drop repeats
	/// within the same frame.
	/// </summary>
	private readonly Dictionary<Type, int> frameCountByTalentTypeProcced = new();

	public override bool ShownByDefault => true;

	protected override void Awake()
	{
		base.Awake();

		talentProcStubs = GetComponentsInChildren<TalentProcStub>().ToList();

		talentManager = Manager.Get<TalentManager>();
		levelManager = Manager.Get<LevelManager>();
		
		talentManager.OnTalentProcced.AddListener(OnTalentProcced);
	}

	private void OnTalentProcced(Talent talent)
	{
		if (levelManager.CurrentLevelPhase == LevelPhase.RunOver)
			return;

		if (!talent.ShouldShowProcAnimation)
			return;

		var talentType = talent.GetType();
		
		if (talent.DisplayIcon == null)
			return;
		
		if (frameCountByTalentTypeProcced.ContainsKey(talentType) 
		    && frameCountByTalentTypeProcced[talentType] == Time.frameCount)
			return;

		var stubIndex = -1;
		var firstOpenStubIndex = -1;

		for (var i = 0; i < talentProcStubs.Count; ++i)
		{
			var stub = talentProcStubs[i];
			
			if (stub.TargetTalent != null 
			    && stub.TargetTalent.GetType() == talentType)
				stubIndex = i;

			if (firstOpenStubIndex < 0 && !stub.IsShown)
				firstOpenStubIndex = i;
		}

		// If every stub is busy the proc is not shown, but its frame is still recorded below.
		if (stubIndex < 0
		    && firstOpenStubIndex >= 0)
			talentProcStubs[firstOpenStubIndex].Show(talent);

		if (frameCountByTalentTypeProcced.ContainsKey(talentType))
		{
			frameCountByTalentTypeProcced[talentType] = Time.frameCount;
			return;
		}
		
		frameCountByTalentTypeProcced.Add(talentType, Time.frameCount);
	}
}
