/*
 * The main window. The constructor registers the tab loader and the window in Global and disables
 * the file buttons. After the first render, the app auto-loads comskip.ini when comskip.txt sits
 * beside the executable, or otherwise asks the user for a file. LoadComskipINI clears the tabs,
 * loads the INI into the shared object, records the folder paths, finds comskip.txt and builds the
 * tabs from it. Save, Reload and Defaults reach every option item through NotifyAllOptions, and
 * ShowMessage shows a banner that a timer hides.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Reflection;
using System.IO;

namespace ComskipINIEditor
{
	/// <summary>
	/// Interaction logic for Window1.xaml
	/// </summary>
	public partial class Window1 : Window
	{
		private System.Windows.Threading.DispatcherTimer _timer;

		public Window1()
		{
			InitializeComponent();
			
			Global.tabLayoutLoader = new TabLayoutLoader(tabControlMain);
			Global.mainWindow = this;
			// The trailing backslash lets file names be appended directly.
			Global.sEXELocation = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";
			OnFileLoaded(false);
		}

		private void Window_ContentRendered(object sender, EventArgs e)
		{
			LoadAppSettings();
			
			// File.Exists returns false for a null path, so the dialog opens when no earlier load
			// set a path or when the file is gone.
			if (!File.Exists(Global.sComskipINIFile))
			{
				UserBrowseINIFile();
			}

			// ShowMessage restarts this timer, so it relies on this handler having run.
			_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
			_timer.Interval = TimeSpan.FromMilliseconds(2000);
			_timer.Tick += new EventHandler(OnShowMessageTimer);
		}

		private void Clear()
		{
			tabControlMain.Items.Clear();
			Global.DoEvents();
		}

		private bool LoadComskipINI(string sINIFile)
		{
			Clear();

			// On failure the previous paths are kept, but the tabs are already cleared.
			if (!Global.comskipINIFile.LoadFile(sINIFile))
			{
				return false;
			}

			Global.sComskipFolder = System.IO.Path.GetDirectoryName(sINIFile) + @"\";
			Global.sComskipTXTFile = Global.sComskipFolder + "comskip.txt";
			Global.sComskipINIFile = sINIFile;

			textBlockComskipFolder.Text = Global.sComskipINIFile;

			// A comskip.txt found next to the INI is remembered in the settings. Otherwise the
			// last remembered path is used, which may be empty, and SetupTabs then reports the
			// error.
			if (File.Exists(Global.sComskipTXTFile))
			{
				Global.settings.SetSetting("ComskipTxtFile", Global.sComskipTXTFile);
			}
			else
			{
				Global.sComskipTXTFile = Global.settings.GetSetting("ComskipTxtFile");
			}
			return SetupTabs();
		}

		private void LoadAppSettings()
		{
			// Automatically load the INI file next to a comskip.txt in the same folder as this program
			string sComskipTxtFile = Global.sEXELocation + @"comskip.txt";
			if (File.Exists(sComskipTxtFile))
			{
				// For example, "C:\app\comskip.txt" becomes "C:\app\comskip.ini".
				string sComskipINIFile = System.IO.Path.ChangeExtension(sComskipTxtFile, "ini");
				LoadComskipINI(sComskipINIFile);
				return;
			}
		}

		private void UserBrowseINIFile()
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Title = "Select an INI file to load";
			openFileDialog.Multiselect = false;
			openFileDialog.Filter = "INI files|*.ini";
			System.Windows.Forms.DialogResult dlgResult = openFileDialog.ShowDialog();
			// Only Cancel stops the load. Other results go on with the chosen file name.
			if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}

			LoadComskipINI(openFileDialog.FileName);

		}

		private bool SetupTabs()
		{
			// Make sure the comskip.txt file is available
			if (string.IsNullOrEmpty(Global.sComskipTXTFile))
			{
				ShowError("Failed to locate the comskip.txt file.\n\nRun Comskip INI Editor from within the comskip folder.");
				return false;
			}

			if (!File.Exists(Global.sComskipTXTFile))
			{
				ShowError("Failed to locate comskip.txt file:\n" + Global.sComskipTXTFile + "\n\nRun Comskip INI Editor from within the comskip folder.");
				return false;
			}

			return Global.tabLayoutLoader.PrepareTabs(Global.sComskipTXTFile);
		}

		void ShowError(string sErr)
		{
			Global.ErrorMsg(sErr);
		}

		public void OnFileLoaded(bool bIsLoaded)
		{
			Global.bINILoaded = bIsLoaded;
			buttonSave.IsEnabled = bIsLoaded;
			buttonRevert.IsEnabled = bIsLoaded;
			buttonReload.IsEnabled = bIsLoaded;
			buttonDefaults.IsEnabled = bIsLoaded;
			buttonViewFolder.IsEnabled = bIsLoaded;
		}

		private void ButtonOpen_Click(object sender, RoutedEventArgs e)
		{
			UserBrowseINIFile();
		}

		private void ButtonSave_Click(object sender, RoutedEventArgs e)
		{
			// Option baselines move only when the write succeeds.
			if (Global.comskipINIFile.SaveFile(Global.sComskipINIFile))
			{
				NotifyAllOptions(Global.NOTIFY_TO_SAVE);
				ShowMessage("INI file saved successfully");
			}
		}

		private void ButtonReload_Click(object sender, RoutedEventArgs e)
		{
			ShowMessage("Reloading INI file...");
			if (LoadComskipINI(Global.sComskipINIFile))
			{
				ShowMessage("INI file reloaded successfully");
			}			
		}

		public void NotifyAllOptions(int nNotify)
		{
			foreach (TabItem tabItem in tabControlMain.Items)
			{
				// The cast with as assumes every tab holds a UC_TabContent.
				UC_TabContent tabContent = tabItem.Content as UC_TabContent;
				tabContent.NotifyAllOptions(nNotify);
			}
		}

		public void ShowMessage(string sMsg)
		{
			borderMsg.Visibility = Visibility.Visible;
			textBlockMsg.Text = sMsg;
			Global.DoEvents();
			// Stopping before starting restarts the 2-second countdown, so each new message gets
			// the full interval.
			_timer.Stop();
			_timer.Start();
		}

		public void OnShowMessageTimer(object sender, EventArgs args)
		{
			borderMsg.Visibility = Visibility.Hidden;
			System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
			// Stopping here makes the timer fire once per message.
			timer.Stop();
		}

		private void ButtonDefaults_Click(object sender, RoutedEventArgs e)
		{
			// Per Notify, options with no value and those whose default is "?" are left unchanged.
			NotifyAllOptions(Global.NOTIFY_TO_SET_DEFAULT);
			ShowMessage("All options are now set to default values");
		}

		private void ButtonViewFolder_Click(object sender, RoutedEventArgs e)
		{
			Global.OpenFolder(Global.sComskipFolder);
		}
	}
}
