/*
 * Adds a reset-option enumeration to the UnityToolbag namespace, which other files also extend.
 */
namespace UnityToolbag
{

	///The reset option when using SpriteFrameAnimator animator clip
	public enum SpriteFrameAnimationResetOption
	{
		DontReset,
		ResetIfNew,
		ResetAlways
	}
}
