/*
 * Holds the program-wide state that the other classes reach through static fields: the one
 * ComskipINIFile, the Settings kept in the user's application data folder, the tab loader, the
 * main window and the paths in use. It also gives shared helpers for error boxes, trace output and
 * opening a folder. TabLayoutLoader calls mainWindow when it finishes, so mainWindow must be set
 * before tabs are prepared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace ComskipINIEditor
{
	public static class Global
	{
		public const int NOTIFY_TO_SAVE = 1;
		public const int NOTIFY_TO_SET_DEFAULT = 2;

		public static ComskipINIFile comskipINIFile = new ComskipINIFile();
		/// <summary>
		/// The Settings constructor reads its file at once, so this runs when Global is first used,
		/// and a missing file gives empty settings.
		/// </summary>
		public static Settings settings = new Settings(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ComskipINIEditor", "settings.txt"));
		public static TabLayoutLoader tabLayoutLoader;
		public static Window1 mainWindow;

		public static string sEXELocation;
		public static string sComskipINIFile;
		public static string sComskipFolder;
		public static string sComskipTXTFile;
		public static bool bINILoaded;

		/// <summary>
		/// Runs the dispatcher's waiting work, rendering included, before returning.
		/// </summary>
		public static void DoEvents()
		{
			Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
		}

		public static void ErrorMsg(string sErr)
		{
			MessageBox.Show(sErr, "Comskip INI Editor", MessageBoxButton.OK, MessageBoxImage.Error);
		}

		public static void Debug(string sMsg)
		{
			// Goes to the Trace listeners, not to the user.
			Trace.WriteLine(sMsg);
		}

		public static void OpenFolder(string sFolder)
		{
			// The shell opens a folder in Windows Explorer.
			Process.Start(new ProcessStartInfo(sFolder) { UseShellExecute = true });
		}
	}
}
