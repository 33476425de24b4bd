using System.Windows;
using System.Windows.Controls;

namespace ComskipINIEditor
{
	/// <summary>
	/// Interaction logic for UC_DetectMethod.xaml
	/// </summary>
	public partial class UC_DetectMethod : UserControl
	{
		private UC_OptionItem _ownerItem;

		public UC_DetectMethod()
		{
			InitializeComponent();
		}

		public void SetOwner(UC_OptionItem ownerItem)
		{
			_ownerItem = ownerItem;
		}

		/// <summary>
		/// Ticks the boxes of the bits in nValue. Click is raised only by the user, so the owner
		/// is not told.
		/// </summary>
		public void SetValue(int nValue)
		{
			foreach (CheckBox checkBox in wrapPanelMain.Children)
			{
				checkBox.IsChecked = (nValue & GetBit(checkBox)) != 0;
			}
		}

		private void CheckBoxBit_Click(object sender, RoutedEventArgs e)
		{
			int nValue = 0;
			foreach (CheckBox checkBox in wrapPanelMain.Children)
			{
				if (checkBox.IsChecked == true)
				{
					nValue += GetBit(checkBox);
				}
			}
			_ownerItem.OnDetectMethodChanged(nValue);
		}

		private static int GetBit(CheckBox checkBox)
		{
			return UC_OptionItem.StringToInt((string)checkBox.Tag, 0);
		}
	}
}
