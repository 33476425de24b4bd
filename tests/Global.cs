namespace ComskipINIEditor
{
	/// <summary>
	/// The members of the program's Global that the classes under test call; ErrorMsg keeps the
	/// message for the tests to read instead of showing it.
	/// </summary>
	public static class Global
	{
		public static string sLastError = "";

		public static void ErrorMsg(string sErr)
		{
			sLastError = sErr;
		}
	}
}
