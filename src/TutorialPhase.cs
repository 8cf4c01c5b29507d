/*
 * Groups tutorial sequences that may trigger in any order. The phase is complete only when every
 * sequence is completed. A triggered sequence runs only while no blocking sequence is active. A
 * blocking one then keeps the others from starting until it finishes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TutorialPhase : MonoBehaviour
{
	[SerializeField]
	private TutorialSequence[] _sequences;

	private TutorialSequence _blockingSequence;

	void OnDestroy()
	{
		StopTriggerDetection();
	}

	public void StartTriggerDetection()
	{
		for (int i = 0; i < _sequences.Length; i++)
		{
			// Completed sequences are hidden and never subscribed; only the rest get the handler
			// and start detection.
			if (_sequences[i].IsCompleted)
			{
				_sequences[i].gameObject.SetActive(false);
			}
			else
			{
				_sequences[i].Triggered += OnSequenceTriggered;
				_sequences[i].StartTriggerDetection();
			}
		}
	}

	public void StopTriggerDetection()
	{
		for (int i = 0; i < _sequences.Length; i++)
		{
			_sequences[i].StopTriggerDetection();
			_sequences[i].Triggered -= OnSequenceTriggered;
		}	
	}

	public bool IsComplete()
	{
		bool result = true;

		// An empty array leaves the result true, so a phase with no sequences completes at once.
		for (int i = 0; i < _sequences.Length; i++)
		{
			result &= _sequences[i].IsCompleted;
		}

		return result;
	}

	private void OnSequenceTriggered(TutorialSequence sequence)
	{
		// A trigger that arrives while a blocking sequence runs is ignored, not queued.
		if (_blockingSequence == null)
		{
			StartCoroutine(WaitForSequence(sequence));
			if (sequence.IsBlocking)
			{
				_blockingSequence = sequence;
			}
		}
	}

	private IEnumerator WaitForSequence(TutorialSequence sequence)
	{
		yield return StartCoroutine(sequence.WaitForTutorialToComplete());

		// Only the blocking sequence clears the slot; a non-blocking one finishing leaves it as it
		// is.
		if (_blockingSequence == sequence)
		{
			_blockingSequence = null;
		}
	}
}
