namespace zxFortunes
{
	/// <summary>
	/// What the Close button does while quotes are shown periodically. Stored in the .cfg as an int.
	/// </summary>
	public enum HowToClose
	{
		CloseToQuit,
		CloseToMinimize,
		CloseToIconbox,
		CloseToProgramTask
	}
}
