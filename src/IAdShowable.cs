/*
 * Pairs a ShouldShowAd check with ShowAd, which takes an Action callback.
 */
using System;

public interface IAdShowable
{
    void ShowAd(Action shownAdAction);
    bool ShouldShowAd();
}
