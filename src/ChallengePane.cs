/*
 * Shows one challenge card. SetChallenge refreshes the challenge's dynamic values and writes its
 * description, number and reward, and Show opens the panel and then plays each subpanel in turn.
 * Each subpanel stays up for half of VisibleDuration before hiding, and the reward animation
 * starts when the last one appears. Hide stops that sequence and closes every panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PanelTransition))]
public class ChallengePane : MonoBehaviour
{
    [SerializeField] private Text _challengeDescription;
    [SerializeField] private Text _challengeNumber;
    [SerializeField] private AnimatedNumberTextLocalizer _challengeReward;
    [SerializeField] private PanelTransition[] _subpanelTransitions;

    private PanelTransition _panelTransition;
    private int _coinReward;

    [SerializeField] private bool _animateRewardValue = true;
    [SerializeField] private float _animateRewardDuration = 0.5f;
    [SerializeField] private float _visibleDuration = 2.0f;

    public float VisibleDuration => _visibleDuration;

    private void Awake()
    {
        _panelTransition = GetComponent<PanelTransition>();
    }

    public void SetChallenge(BaseChallenge challenge, int challengeNumber)
    {
        challenge.UpdateDynamicValues(challengeNumber);
        _challengeDescription.text = challenge.Description;
        // No padding here, so challenge 7 shows "#7".
        _challengeNumber.text = string.Format("#{0:0}", challengeNumber);
        _coinReward = challenge.CoinReward;
        // When animating, the reward text starts at 0 and changes later in ShowPanelsRoutine.
        _challengeReward.Format(_animateRewardValue ? 0 : challenge.CoinReward);
    }

    public void Show()
    {
        _panelTransition.Show();

        if (_subpanelTransitions.Length > 0)
        {
            StartCoroutine(ShowPanelsRoutine());
        }
    }

    public void Hide()
    {
        StopAllCoroutines();
        for (int i = 0; i < _subpanelTransitions.Length; i++)
        {
            _subpanelTransitions[i].Hide();
        }
        _panelTransition.Hide();
    }

    private IEnumerator ShowPanelsRoutine()
    {
        int lastIndex = _subpanelTransitions.Length - 1;
        for (int i = 0; i < _subpanelTransitions.Length; i++)
        {
            _subpanelTransitions[i].Show();
            if (_animateRewardValue && i == lastIndex)
            {
                _challengeReward.FormatIntAnimated(_coinReward, 0, _animateRewardDuration);
            }
            // With three subpanels and the default 2 seconds, each shows for 1 second, 3 seconds
            // in all.
            yield return new WaitForSeconds(_visibleDuration / 2);
            _subpanelTransitions[i].Hide();
        }
    }
}
