///The direction of the gradient to use
public enum GradientDir {
	/// <summary>
	/// Vertical, at zero, is what any unset field of this type holds.
	/// </summary>
	Vertical,
	Horizontal,
	DiagonalLeftToRight,
	DiagonalRightToLeft
}
