namespace MelviRix.Platform
{
	/// <summary>
	/// Same values as System.Windows.Forms.MouseButtons, so a cast keeps the button.
	/// </summary>
	public enum MouseButtons
	{
		None = 0,
		Left = 0x100000,
		Right = 0x200000,
		Middle = 0x400000
	}

	public enum TimerType
	{
		Data
	}
}
