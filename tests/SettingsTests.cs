/*
 * A value set through one Settings must be read by a second instance on the same file, whose
 * folders SetSetting first creates.
 */
using System.IO;
using Xunit;

namespace ComskipINIEditor.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void SetSetting_IsReadByANewInstanceOnTheSameFile()
		{
			string sFile = Path.Combine(Directory.CreateTempSubdirectory().FullName, "ComskipINIEditor", "settings.txt");
			new Settings(sFile).SetSetting("ComskipTxtFile", @"C:\comskip\comskip.txt");

			Settings settings = new Settings(sFile);
			Assert.Equal(@"C:\comskip\comskip.txt", settings.GetSetting("ComskipTxtFile"));
			Assert.Equal("", settings.GetSetting("NeverSet"));
		}
	}
}
