using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.DataObject;

namespace Telbezo.Module.Administration
{
	/// <summary>
	/// Interaction logic for SubjectLabelsView.xaml
	/// </summary>
	public partial class SubjectLabelsView : UserControl
	{
		/// <summary>
		/// The layout for this label view is defined in its XAML file.
		/// </summary>
		public SubjectLabelsView()
		{
			InitializeComponent();
		}
	}
}
