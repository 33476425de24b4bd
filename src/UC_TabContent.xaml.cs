/*
 * Holds one tab's option items in a vertical stack panel and passes notifications on to each of
 * them.
 */
using System.Windows;
using System.Windows.Controls;

namespace ComskipINIEditor
{
	/// <summary>
	/// Interaction logic for UC_TabContent.xaml
	/// </summary>
	public partial class UC_TabContent : UserControl
	{
		public string _sTabName;

		public UC_TabContent()
		{
			InitializeComponent();
		}

		public void SetTabLabel(string sTabLabel)
		{
			_sTabName = sTabLabel;
		}

		public void Clear()
		{
			stackPanelMain.Children.Clear();
		}

		public void AddOption(UC_OptionItem optionItem)
		{
			stackPanelMain.Children.Add(optionItem);
		}

		public void NotifyAllOptions(int nNotify)
		{
			// The typed foreach casts every child, so a child that is not a UC_OptionItem throws
			// InvalidCastException.
			foreach (UC_OptionItem optionItem in stackPanelMain.Children)
			{
				optionItem.Notify(nNotify);
			}
		}
	}
}
