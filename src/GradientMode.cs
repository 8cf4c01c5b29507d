///Global mode uses an external provided gradient, local mode uses a local gradient. 
public enum GradientMode {
	/// <summary>
	/// Global is zero, so any unset field of this type reads Global.
	/// </summary>
	Global,
	Local
}
