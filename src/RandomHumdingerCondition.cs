/*
 * Picks one humdinger per challenge, seeding the generator with the challenge number so the same
 * challenge always gets the same pick, and holds once that humdinger is purchased.
 */
using UnityEngine;
using System;

public class RandomHumdingerCondition : Condition {    
    [SerializeField] private HumdingerProperties[] _humdingers;
	private System.Random _rng;
	private int _current = -1;

	public override bool IsMet (GameState gameState)
	{
		// _current stays -1 until UpdateDynamicValues runs, so the condition fails until then.
		return _current >= 0 && _humdingers[_current].IsPurchased;
	}

	public override void UpdateDynamicValues (int challengeNumber)
	{
		_rng = new System.Random(challengeNumber);
		_current = _rng.Next(0, _humdingers.Length);
	}

	public override object GetConditionDescriptionValue ()
	{
		return _current < 0 ? string.Empty : Localizer.Localize(_humdingers[_current].Name);
	}
}
