/*
 * Reads comskip.txt line by line and builds the tabs: a "[name]" line starts a new tab, ";" lines
 * gather as comments, and each "name=value" line becomes an option row that takes the comments
 * gathered since the previous option. After the last line it tells the main window the file is
 * loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

namespace ComskipINIEditor
{
	/// <summary>
	/// Fills the main TabControl from comskip.txt: one tab a section, one row an option.
	/// </summary>
	public class TabLayoutLoader
	{
		private TabControl _tabControl;

		public TabLayoutLoader(TabControl tabControl)
		{
			_tabControl = tabControl;
		}

		public bool PrepareTabs(string sComskipTXTFile)
		{
			UC_TabContent tabContent = null;
			List<string> listComments = new List<string>();

			foreach (string sFileLine in File.ReadAllLines(sComskipTXTFile))
			{
				string sLine = sFileLine.Trim();

				if (sLine.StartsWith("[") && sLine.EndsWith("]"))
				{
					// "[Main Settings]" gives "Main Settings".
					string sTabName = sLine.Substring(1, sLine.Length - 2);
					tabContent = new UC_TabContent();
					tabContent.SetTabLabel(sTabName);
					TabItem tabItem = new TabItem();
					tabItem.Header = sTabName;
					tabItem.Content = tabContent;
					_tabControl.Items.Add(tabItem);
					// The comment list is not reset here, so comments after a section's last
					// option go to the first option of the next section.
					continue;
				}

				// Lines before the first section are skipped.
				if (tabContent == null)
				{
					continue;
				}

				if (sLine.StartsWith(";"))
				{
					listComments.Add(sLine.Substring(1).Trim());
					continue;
				}

				int nEquals = sLine.IndexOf('=');
				if (nEquals < 0)
				{
					continue;
				}

				UC_OptionItem optionItem = new UC_OptionItem();
				// Nothing after '=' is stripped, so a trailing ";comment" stays in the value.
				optionItem.Initialize(sLine.Substring(0, nEquals).Trim(), sLine.Substring(nEquals + 1).Trim(), listComments);
				tabContent.AddOption(optionItem);
				// A new list starts the next option's comments, leaving the list handed to
				// Initialize untouched.
				listComments = new List<string>();
			}

			Global.mainWindow.OnFileLoaded(true);
			return true;
		}
	}
}
