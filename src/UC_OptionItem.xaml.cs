/*
 * A WPF user control that edits one INI option. Initialize reads the option's stored value from
 * the shared Global.comskipINIFile, picks an editor kind from the params text, shows only that
 * editor's grid and fills it. Every edit, whether from a text box, the checkbox, the clear button
 * or the detect-method control, goes through OnNewValueSetByUser, which records the value,
 * recolors the item and writes it back to the shared INI object. Notify takes save and
 * reset-to-default requests from the owning tab, and SetColors compares the current value against
 * the load-time baseline and the default. Initialize must run after construction and before any
 * edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ComskipINIEditor
{
	/// <summary>
	/// Interaction logic for UC_OptionItem.xaml
	/// </summary>
	public partial class UC_OptionItem : UserControl
	{
		const int TYPE_GENERIC = 0;
		const int TYPE_INT = 1;
		const int TYPE_BOOL = 2;
		const int TYPE_FLOAT = 3;
		const int TYPE_STRING = 4;
		const int TYPE_DETECTMETHOD = 5;

		/// <summary>
		/// Holds one of the TYPE_ constants and decides which branch SetColors and SetValueVisual
		/// take.
		/// </summary>
		public int			_nType;
		public string	_sOptionName;
		public string	_sDefaultValue = "";
		public string _sCurrentValue = "";
		/// <summary>
		/// The baseline is the value read at load or at the last save, and SetColors highlights the
		/// item while _sCurrentValue differs from it.
		/// </summary>
		public string _sOriginalUserValue = "";

		Brush					brushUnsetOption = new SolidColorBrush(Color.FromArgb(255, 34, 34, 34));
		Brush					brushChangedOption = Brushes.DarkSlateBlue;
		
		public UC_OptionItem()
		{
			InitializeComponent();
		}

		public void Initialize(string sOption, string sParams, List<string> listComments)
		{
			textBlockOptionName.Text = _sOptionName = sOption;
			foreach (string sLine in listComments)
			{
				// Comment lines are joined with a trailing space each, so ["a","b"] becomes "a b
				// ".
				textBlockComments.Text += sLine + " ";
			}

			// The lookup uses the lower-cased name, while _sOptionName keeps the original case for
			// later writes.
			_sOriginalUserValue = Global.comskipINIFile.GetOptionValue(sOption.ToLower());
			_sCurrentValue = _sOriginalUserValue;

			int			nType = DetermineValueType(sParams);
			string	sDefaultsComment = "Default value: ";
			switch (nType)
			{
				case TYPE_BOOL:
					sDefaultsComment = "Default boolean: ";
					// Only "1" and "0" map to checked and unchecked. Any other stored value,
					// including empty, gives the null (not set) state.
					bool?	bTriState = null;
					if (_sOriginalUserValue == "1") bTriState = true;
					if (_sOriginalUserValue == "0") bTriState = false;
					SetAsBoolean(GetDefaultValue_Bool(sParams), bTriState);
					break;
				case TYPE_STRING:
					sDefaultsComment = "Default string: ";
					SetAsString(sParams, _sOriginalUserValue);
					break;

				case TYPE_DETECTMETHOD:
					sDefaultsComment = "Default method: ";
					// The default is the first token of the params and the user value is parsed as
					// a whole. If either is not an integer, 43 is used, so "7 frames" gives a
					// default of 7.
					SetAsDetectMethod(StringToInt(GetFirstParamBeforeSpace(sParams), 43), StringToInt(_sOriginalUserValue, 43));
					break;

				default:
					sDefaultsComment = "Default: ";
					// The generic default is the first space-separated token, so "5 frames" gives
					// "5".
					SetAsGeneric(GetFirstParamBeforeSpace(sParams),_sOriginalUserValue);
					break;
			}

			SetColors();

			// The defaults line is shown only when params exist, although sParams must already be
			// non-null because DetermineValueType lower-cases it.
			if (!string.IsNullOrEmpty(sParams))
			{
				textBlockDefaults.Text = sDefaultsComment+sParams;
			}
		}

		/// <summary>
		/// The checks run in order and the first match wins. The detect_method name beats
		/// everything, then "=off" anywhere, case-insensitive, means boolean, so "0 (0=off)" is a
		/// bool. Next, a leading quote or ".exe" means string. Anything else is generic.
		/// </summary>
		private int DetermineValueType(string sParams)
		{
			if (_sOptionName=="detect_method")
			{
				return TYPE_DETECTMETHOD;
			}

			if (sParams.ToLower().Contains("=off"))
			{
				return TYPE_BOOL;
			}

			if (sParams.StartsWith("\""))
			{
				return TYPE_STRING;
			}

			// Detect if the option is a path
			if (sParams.ToLower().Contains(".exe"))
			{
				return TYPE_STRING;
			}

			return TYPE_GENERIC;
		}

		private bool GetDefaultValue_Bool(string sParams)
		{
			// Only a leading "1" makes the default true, so "1 (on)" and "10" give true and "0"
			// gives false.
			if (sParams.StartsWith("1"))
			{
				return true;
			}

			return false;
		}

		private int GetDefaultValue_Int(string sParams)
		{
			return 1234;
		}

		private static string GetFirstParamBeforeSpace(string sParamLine)
		{
			// Returns the text before the first space, or "" when the params start with a space.
			string[] splitParams = sParamLine.Split(' ');
			if (splitParams.Length == 0) return "";

			return splitParams[0];
		}

		private void SetAsInt(int nDefault, int nValue, int nMinValue, int nMaxValue)
		{
			_nType = TYPE_INT;
			OnSetType(_nType);
			_sDefaultValue = nDefault.ToString();

			textBoxValue_int.Text = nValue.ToString();
		}

		private void SetAsBoolean(bool bDefault, bool? bValue)
		{
			_nType = TYPE_BOOL;
			OnSetType(_nType);

			if (!bDefault)
				_sDefaultValue = "0";
			else
				_sDefaultValue = "1";

			checkBoxValue.IsChecked = bValue;
			// Runs the change handler directly so the checkbox label matches the loaded state.
			// This also writes the value back through OnNewValueSetByUser.
			CheckBoxValue_Changed(null, null);
		}

		private void SetAsGeneric(string sDefault, string sValue)
		{
			_nType = TYPE_GENERIC;
			OnSetType(_nType);
			_sDefaultValue = sDefault;
			textBoxValue_Generic.Text = sValue;
			if (sValue.Length == 0) textBoxValue_Generic.Background = brushUnsetOption;
		}

		private void SetAsString(string sDefault, string sValue)
		{
			_nType = TYPE_STRING;
			OnSetType(_nType);
			// For strings the default is the whole params line, not just its first token.
			_sDefaultValue = sDefault;
			// A default of two quote characters becomes empty, so it compares equal to an empty
			// user value.
			if (_sDefaultValue == "\"\"") _sDefaultValue = "";
			Global.Debug("SetAsString: sDefault: " + sDefault + " sValue: " + sValue);
			textBoxValue_string.Text = sValue;
			if (sValue.Length == 0) textBoxValue_string.Background = brushUnsetOption;
		}

		private void SetAsDetectMethod(int nDefault, int nValue)
		{
			_nType = TYPE_DETECTMETHOD;
			OnSetType(_nType);
			_sDefaultValue = nDefault.ToString();
			ucDetectMethod.SetOwner(this);
			ucDetectMethod.SetValue(nValue);
		}

		private void OnSetType(int nType)
		{
			// Exactly one editor grid is visible at a time, the one matching nType.
			grid_int.Visibility = (nType == TYPE_INT) ? Visibility.Visible : Visibility.Collapsed;
			grid_Boolean.Visibility = (nType == TYPE_BOOL) ? Visibility.Visible : Visibility.Collapsed;
			grid_String.Visibility = (nType == TYPE_STRING) ? Visibility.Visible : Visibility.Collapsed;
			grid_float.Visibility = (nType == TYPE_FLOAT) ? Visibility.Visible : Visibility.Collapsed;
			grid_Generic.Visibility = (nType == TYPE_GENERIC) ? Visibility.Visible : Visibility.Collapsed;
			grid_detect_method.Visibility = (nType == TYPE_DETECTMETHOD) ? Visibility.Visible : Visibility.Collapsed;
		}

		public static int StringToInt(string str, int nDefault)
		{
			try
			{
				// Convert.ToInt32 returns 0 for a null string and throws on "", non-numeric or
				// out-of-range text. Any exception yields nDefault, so "abc" returns nDefault.
				return System.Convert.ToInt32(str);
			}
			catch (System.Exception)
			{
				return nDefault;
			}
		}

		private void TextBoxValue_Generic_TextChanged(object sender, TextChangedEventArgs e)
		{
			OnNewValueSetByUser(textBoxValue_Generic.Text);
		}

		private void TextBoxValue_string_TextChanged(object sender, TextChangedEventArgs e)
		{
			OnNewValueSetByUser(textBoxValue_string.Text);
		}

		public void OnDetectMethodChanged(int nNewValue)
		{
			OnNewValueSetByUser(nNewValue.ToString());
		}

		private void CheckBoxValue_Changed(object sender, RoutedEventArgs e)
		{
			// The null checkbox state leaves sNewValue empty, so a not-set option is written as
			// "".
			string sNewValue = "";

			checkBoxValue.Content = "( Not set )";

			if (checkBoxValue.IsChecked == true)
			{
				sNewValue = "1";
				checkBoxValue.Content = "Enabled";
			}

			if (checkBoxValue.IsChecked == false)
			{
				sNewValue = "0";
				checkBoxValue.Content = "Disabled";
			}

			OnNewValueSetByUser(sNewValue);
		}

		private void OnNewValueSetByUser(string sNewValue)
		{
			// The value is stored before SetColors because SetColors reads _sCurrentValue.
			_sCurrentValue = sNewValue;
			SetColors();

			Global.comskipINIFile.SetOptionValue(_sOptionName, sNewValue);
		}

		private void ButtonClearCheckBox_Click(object sender, RoutedEventArgs e)
		{
			// Returns the checkbox to its null state and writes an empty value.
			checkBoxValue.IsChecked = null;
			checkBoxValue.Content = "( Not set )";
			OnNewValueSetByUser("");
		}

		public void Notify(int nNotify)
		{
			switch (nNotify)
			{
				case Global.NOTIFY_TO_SAVE:
					// Moving the baseline to the current value stops the changed highlight.
					// Re-sending the value then repaints and rewrites it.
					_sOriginalUserValue = _sCurrentValue;
					OnNewValueSetByUser(_sCurrentValue);
					break;

				case Global.NOTIFY_TO_SET_DEFAULT:
					if (_sDefaultValue == "?")
					{
						// Nothing!
					}
					else
					{
						// Options with no value stay unset on reset. Otherwise the default is
						// written and the editor is updated to show it.
						if (string.IsNullOrEmpty(_sCurrentValue)) return;
						OnNewValueSetByUser(_sDefaultValue);
						SetValueVisual(_sDefaultValue);
					}
					break;
			}
		}

		private void SetColors()
		{
			if (_sCurrentValue != _sOriginalUserValue)
			{
				borderMain.Background = brushChangedOption;
			}
			else
			{
				borderMain.Background = new SolidColorBrush(Color.FromArgb(255, 68, 70, 72));
			}

			// A default of "?" hides the reset button. Otherwise the button is disabled when the
			// value is unset or already equals the default.
			if (_sDefaultValue == "?")
			{
				buttonSetDefault.Visibility = Visibility.Hidden;
			}
			else if (_sCurrentValue == _sDefaultValue || string.IsNullOrEmpty(_sCurrentValue))
			{
				buttonSetDefault.IsEnabled = false;
			}
			else
			{
				buttonSetDefault.IsEnabled = true;
			}

			if (_nType == TYPE_STRING)
			{
				if (textBoxValue_string.Text.Length == 0)
				{
					textBoxValue_string.Background = brushUnsetOption;
				}
				else
				{
					textBoxValue_string.Background = new SolidColorBrush(Color.FromArgb(255, 68, 70, 72));
				}
				return;
			}

			if (_nType == TYPE_GENERIC)
			{
				if (textBoxValue_Generic.Text.Length == 0)
				{
					textBoxValue_Generic.Background = brushUnsetOption;
				}
				else
				{
					textBoxValue_Generic.Background = new SolidColorBrush(Color.FromArgb(255, 68, 70, 72));
				}
				return;
			}
			
			// The clear button is enabled only while the boolean has a stored value.
			if (_nType == TYPE_BOOL)
			{
				if (string.IsNullOrEmpty(_sCurrentValue))
				{
					buttonClearCheckBox.IsEnabled = false;
				}
				else
				{
					buttonClearCheckBox.IsEnabled = true;
				}
				return;
			}

			if (_nType == TYPE_DETECTMETHOD)
			{
				//  Nothing to do
				return;
			}

			// Types without a branch here, TYPE_INT and TYPE_FLOAT, end in this error message.
			Global.ErrorMsg("UC_OptionItem: SetColors() Type is not implemented: "+_nType);
		}

		private void SetValueVisual(string sValue)
		{
			if (_nType == TYPE_BOOL)
			{
				if (string.IsNullOrEmpty(sValue))
				{
					checkBoxValue.IsChecked = null;
				}
				else
				{
					// Any non-empty value other than "1" shows as unchecked.
					if (sValue == "1")
					{
						checkBoxValue.IsChecked = true;
					}
					else
					{
						checkBoxValue.IsChecked = false;
					}
				}
			}

			if (_nType == TYPE_STRING)
			{
				textBoxValue_string.Text = sValue;
			}

			if (_nType == TYPE_GENERIC)
			{
				textBoxValue_Generic.Text = sValue;
			}

			if (_nType == TYPE_DETECTMETHOD)
			{
				ucDetectMethod.SetValue(StringToInt(sValue, 43));
			}
		}

		private void ButtonSetDefault_Click(object sender, RoutedEventArgs e)
		{
			// Resets just this item, on the same path that the window's reset-all uses.
			Notify(Global.NOTIFY_TO_SET_DEFAULT);
		}
	}
}
