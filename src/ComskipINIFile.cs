using System;
using System.Collections.Generic;
using System.IO;

namespace ComskipINIEditor
{
	/// <summary>
	/// The lines of comskip.ini and the current value of each option. Every line other than an
	/// option's value is written back as it was read.
	/// </summary>
	public class ComskipINIFile
	{
		private class Option
		{
			public string _sName;
			public string _sValue;
			// Where the value stands in its line, for an option that the file had.
			public int _nStart;
			public int _nEnd;
		}

		private List<string> _listLines = new List<string>();
		// One entry a line: the option that the line holds, or null.
		private List<Option> _listLineOptions = new List<Option>();
		private List<Option> _listAddedOptions = new List<Option>();
		private Dictionary<string, Option> _dictOptions = new Dictionary<string, Option>(StringComparer.OrdinalIgnoreCase);

		public bool LoadFile(string sFile)
		{
			if (!File.Exists(sFile))
			{
				return false;
			}

			_listLines = new List<string>(File.ReadAllLines(sFile));
			_listLineOptions.Clear();
			_listAddedOptions.Clear();
			_dictOptions.Clear();

			foreach (string sLine in _listLines)
			{
				Option option = ParseLine(sLine);
				_listLineOptions.Add(option);
				if (option != null)
				{
					_dictOptions[option._sName] = option;
				}
			}
			return true;
		}

		/// <summary>
		/// "name = value ;comment" gives the option, with the value's place in the line; a comment,
		/// header, blank line or line without "=" gives null.
		/// </summary>
		private static Option ParseLine(string sLine)
		{
			string sTrimmed = sLine.Trim();
			int nEquals = sLine.IndexOf('=');
			if (sTrimmed.StartsWith(";") || sTrimmed.StartsWith("[") || nEquals < 0)
			{
				return null;
			}

			// The comment starts at the first ';' outside a quoted string, where a backslash
			// escapes the next character.
			int nEnd = sLine.Length;
			bool bInQuotes = false;
			for (int i = nEquals + 1; i < sLine.Length; i++)
			{
				if (bInQuotes && sLine[i] == '\\') i++;
				else if (sLine[i] == '"') bInQuotes = !bInQuotes;
				else if (sLine[i] == ';' && !bInQuotes)
				{
					nEnd = i;
					break;
				}
			}

			Option option = new Option();
			option._sName = sLine.Substring(0, nEquals).Trim();
			string sRawValue = sLine.Substring(nEquals + 1, nEnd - nEquals - 1);
			option._sValue = sRawValue.Trim();
			option._nStart = nEquals + 1 + sRawValue.Length - sRawValue.TrimStart().Length;
			option._nEnd = option._nStart + option._sValue.Length;
			return option;
		}

		public string GetOptionValue(string sName)
		{
			Option option;
			if (_dictOptions.TryGetValue(sName, out option))
			{
				return option._sValue;
			}
			return "";
		}

		public void SetOptionValue(string sName, string sValue)
		{
			Option option;
			if (!_dictOptions.TryGetValue(sName, out option))
			{
				option = new Option();
				option._sName = sName;
				_dictOptions[sName] = option;
				_listAddedOptions.Add(option);
			}
			option._sValue = sValue;
		}

		/// <summary>
		/// An option whose value is "" is left out, as comskip reads a present, empty number as 0.
		/// </summary>
		public bool SaveFile(string sFile)
		{
			List<string> listOut = new List<string>();
			for (int nLine = 0; nLine < _listLines.Count; nLine++)
			{
				string sLine = _listLines[nLine];
				Option option = _listLineOptions[nLine];
				if (option == null)
				{
					listOut.Add(sLine);
				}
				else if (option._sValue != "")
				{
					listOut.Add(sLine.Substring(0, option._nStart) + option._sValue + sLine.Substring(option._nEnd));
				}
			}

			foreach (Option option in _listAddedOptions)
			{
				if (option._sValue != "")
				{
					listOut.Add(option._sName + "=" + option._sValue);
				}
			}

			try
			{
				File.WriteAllLines(sFile, listOut);
			}
			catch (Exception ex)
			{
				Global.ErrorMsg("Failed to save " + sFile + ":\n" + ex.Message);
				return false;
			}
			return true;
		}
	}
}
