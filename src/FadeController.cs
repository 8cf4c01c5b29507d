/*
 * Drives a fade through an Animator bool named FadeOut and tracks which end state was last
 * reached. FadeOut and FadeIn set the bool and mark the state as the opposite end. HandleFadedIn
 * and HandleFadedOut record the end that was reached and raise the matching event. The WaitFor
 * coroutines yield each frame until that state is recorded. Nothing in this class calls the Handle
 * methods, so the animation or another component must call them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

[RequireComponent(typeof(Animator))]
public class FadeController : MonoBehaviour
{
    private enum FadeState
    {
        FadedIn,
        FadedOut
    }

    public event Action FadedIn;

    public event Action FadedOut;

    [SerializeField]
    private bool _autoDestroy = true;

    private Animator _animator;
    private FadeState _fadeState;
    private int _fadeOutBool;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        // Hashed once so SetBool skips a string lookup on each call.
        _fadeOutBool = Animator.StringToHash("FadeOut");
    }

    public void FadeOut()
    {
        // Marks the starting end, so WaitForFadeOut keeps waiting until HandleFadedOut runs.
        _fadeState = FadeState.FadedIn;

        _animator.SetBool(_fadeOutBool, true);
    }

    public void FadeIn()
    {
        _fadeState = FadeState.FadedOut;

        _animator.SetBool(_fadeOutBool, false);
    }

    public IEnumerator WaitForFadeIn()
    {
        while (_fadeState != FadeState.FadedIn)
        {
            yield return null;
        }
    }

    public IEnumerator WaitForFadeOut()
    {
        while (_fadeState != FadeState.FadedOut)
        {
            yield return null;
        }
    }

    public void HandleFadedIn()
    {
        _fadeState = FadeState.FadedIn;

        if (FadedIn != null)
        {
            FadedIn();
        }

        // Listeners run before gameObject.Recycle is called when auto-destroy is on.
        if (_autoDestroy)
        {
            gameObject.Recycle();
        }
    }

    public void HandleFadedOut()
    {
        _fadeState = FadeState.FadedOut;

        if (FadedOut != null)
        {
            FadedOut();
        }
    }
}
