/*
 * Checks ComskipINIFile against a small comskip.ini covering comments, a header, a blank line and
 * a quoted value: loading, lookup in any case, comment stripping, saving edits while keeping the
 * other lines, and the report of a failed save.
 */
using System.IO;
using Xunit;

namespace ComskipINIEditor.Tests
{
	public class ComskipINIFileTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test writes into its own folder.
		/// </summary>
		private string _sFolder = Directory.CreateTempSubdirectory().FullName;

		private string WriteINI()
		{
			string sFile = Path.Combine(_sFolder, "comskip.ini");
			File.WriteAllLines(sFile, new string[]
			{
				"[Main Settings]",
				";the detection methods",
				"detect_method=43\t;1=uniform frame, 2=logo",
				"",
				"always_keep_first_seconds =20",
				"cuttermaran_options=\"cut=\\\"true;\\\" unattended=\\\"true\\\"\"\t;quoted",
			});
			return sFile;
		}

		[Fact]
		public void LoadFile_ReadsValuesWithoutCommentsAndInAnyCase()
		{
			ComskipINIFile iniFile = new ComskipINIFile();

			Assert.False(iniFile.LoadFile(Path.Combine(_sFolder, "missing.ini")));
			Assert.True(iniFile.LoadFile(WriteINI()));
			Assert.Equal("43", iniFile.GetOptionValue("detect_method"));
			Assert.Equal("20", iniFile.GetOptionValue("always_keep_first_seconds"));
			// The ';' inside the quotes and the backslash-escaped quotes stay in the value; only
			// the tab and ";quoted" after the closing quote are dropped.
			Assert.Equal("\"cut=\\\"true;\\\" unattended=\\\"true\\\"\"", iniFile.GetOptionValue("cuttermaran_options"));
			Assert.Equal("43", iniFile.GetOptionValue("DETECT_METHOD"));
			// An option the file lacks reads as "".
			Assert.Equal("", iniFile.GetOptionValue("max_volume"));
		}

		[Fact]
		public void SaveFile_WritesChangesAndKeepsTheOtherLines()
		{
			string sFile = WriteINI();
			string sSavedFile = Path.Combine(_sFolder, "saved.ini");
			ComskipINIFile iniFile = new ComskipINIFile();
			iniFile.LoadFile(sFile);
			// The name matches the existing line in any case, so the value is replaced in place
			// and the line keeps its tab and comment.
			iniFile.SetOptionValue("Detect_Method", "47");
			// Not in the file, so it is appended as "max_volume=500".
			iniFile.SetOptionValue("max_volume", "500");
			// An empty value drops the line on save.
			iniFile.SetOptionValue("always_keep_first_seconds", "");

			Assert.True(iniFile.SaveFile(sSavedFile));
			ComskipINIFile savedFile = new ComskipINIFile();
			savedFile.LoadFile(sSavedFile);
			Assert.Equal("47", savedFile.GetOptionValue("detect_method"));
			Assert.Equal("500", savedFile.GetOptionValue("max_volume"));
			Assert.Equal("", savedFile.GetOptionValue("always_keep_first_seconds"));
			string[] arrSavedLines = File.ReadAllLines(sSavedFile);
			Assert.Equal(new string[] { "[Main Settings]", ";the detection methods", "detect_method=47\t;1=uniform frame, 2=logo", "" }, arrSavedLines[0..4]);
			Assert.DoesNotContain(arrSavedLines, sLine => sLine.StartsWith("always_keep_first_seconds"));

			// Loading again, as Reload does, drops the edits: saved again, the file is as it was.
			iniFile.LoadFile(sFile);
			iniFile.SaveFile(sSavedFile);
			// Lines without an edit are written back exactly as read.
			Assert.Equal(File.ReadAllLines(sFile), File.ReadAllLines(sSavedFile));
		}

		[Fact]
		public void SaveFile_ReportsAFileThatCannotBeWritten()
		{
			ComskipINIFile iniFile = new ComskipINIFile();
			iniFile.LoadFile(WriteINI());

			// A folder's path can't be written as a file.
			Assert.False(iniFile.SaveFile(_sFolder));
			// The failure is reported through ErrorMsg with the path in the message.
			Assert.Contains(_sFolder, Global.sLastError);
		}
	}
}
