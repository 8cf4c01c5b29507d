/*
 * Shows and hides a panel by firing Animator triggers whose names are set in the inspector. Each
 * change is reported to inspector UnityEvents and to code listeners. Awake hashes the trigger
 * names. Start optionally jumps the animator to a named state, then fires the configured start
 * trigger. Show and Hide reset the opposite trigger before setting their own. CurrentTrigger
 * records the last call and stays None until Show or Hide runs.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))]
public class PanelTransition : MonoBehaviour
{
    public enum PanelTransitionTrigger
    {
        None,
        Show,
        Hide
    }

    public event Action<bool> OnVisibilityChanged;

    [Tooltip("Trigger to fire at the start of this component")]
    [SerializeField]
    private PanelTransitionTrigger _startTrigger;

    [SerializeField]
    private string _showTriggerName = "Show";

    [SerializeField]
    private string _hideTriggerName = "Hide";

    [Tooltip ("Start state of the animator, leave empty to not change the default")]
    [SerializeField]
    private string _startStateName;

    [SerializeField]
    private UnityEvent _onShow;

    [SerializeField]
    private UnityEvent _onHide;

    public PanelTransitionTrigger CurrentTrigger { get; private set; }

    private Animator _animator;
    private int _showTrigger;
    private int _hideTrigger;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        // Hashed in Awake, so trigger names changed after Awake are not used.
        _showTrigger = Animator.StringToHash(_showTriggerName);
        _hideTrigger = Animator.StringToHash(_hideTriggerName);
    }

    private void Start()
    {
        if (!string.IsNullOrEmpty(_startStateName))
        {
            // Played before the start trigger, so that trigger transitions out of this state.
            _animator.Play(_startStateName);
        }

        switch(_startTrigger)
        {
            case PanelTransitionTrigger.Show:
                Show();
                break;

            case PanelTransitionTrigger.Hide:
                Hide();
                break;
        }
    }

    public void Show()
    {
        CurrentTrigger = PanelTransitionTrigger.Show;
        // Resetting a pending Hide keeps a quick Hide then Show from leaving both triggers set.
        _animator.ResetTrigger(_hideTrigger);
        _animator.SetTrigger(_showTrigger);

        // Inspector callbacks run before code listeners are notified.
        _onShow.Invoke();

        if (OnVisibilityChanged != null)
        {
            OnVisibilityChanged(true);
        }
    }

    public void Hide()
    {
        CurrentTrigger = PanelTransitionTrigger.Hide;
        // Same reason as in Show: clears a pending Show so only Hide is queued.
        _animator.ResetTrigger(_showTrigger);
        _animator.SetTrigger(_hideTrigger);

        _onHide.Invoke();

        if (OnVisibilityChanged != null)
        {
            OnVisibilityChanged(false);
        }
    }
}
