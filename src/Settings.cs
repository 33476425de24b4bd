/*
 * Keeps string settings in memory and rewrites the whole file on each SetSetting, so every change
 * reaches disk at once and a new instance reads it back.
 */
using System.Collections.Generic;
using System.IO;

namespace ComskipINIEditor
{
	/// <summary>
	/// The program's own settings, kept as "key=value" lines in one file so that they outlive the
	/// program.
	/// </summary>
	public class Settings
	{
		private string _sFile;
		private Dictionary<string, string> _dictSettings = new Dictionary<string, string>();

		public Settings(string sFile)
		{
			_sFile = sFile;
			if (!File.Exists(sFile))
			{
				return;
			}

			foreach (string sLine in File.ReadAllLines(sFile))
			{
				int nEquals = sLine.IndexOf('=');
				// A line without '=' or starting with it has no key and is skipped; the value is
				// all after the first '=', so "a=b=c" gives "a" → "b=c".
				if (nEquals > 0)
				{
					// A key seen twice keeps its last value.
					_dictSettings[sLine.Substring(0, nEquals)] = sLine.Substring(nEquals + 1);
				}
			}
		}

		public string GetSetting(string sKey)
		{
			string sValue;
			if (_dictSettings.TryGetValue(sKey, out sValue))
			{
				return sValue;
			}
			return "";
		}

		public void SetSetting(string sKey, string sValue)
		{
			_dictSettings[sKey] = sValue;

			List<string> listLines = new List<string>();
			foreach (KeyValuePair<string, string> setting in _dictSettings)
			{
				listLines.Add(setting.Key + "=" + setting.Value);
			}
			// Makes the settings folder on the first save, and does nothing when it exists.
			Directory.CreateDirectory(Path.GetDirectoryName(_sFile));
			File.WriteAllLines(_sFile, listLines);
		}
	}
}
