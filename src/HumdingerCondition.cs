/*
 * A condition that holds once the assigned humdinger is purchased; gameState is ignored.
 */
using UnityEngine;

public class HumdingerCondition : Condition {    
    [SerializeField] private HumdingerProperties _humdinger;
		
	public override bool IsMet (GameState gameState)
	{
		return _humdinger.IsPurchased;
	}
}
