/*
 * Code-behind for the entry editing view; the constructor only loads the layout declared in XAML.
 */
using System.Windows.Controls;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Fensavio.LPEdit
{
    /// <summary>
    /// Interaction logic for LPEditEntryView.xaml
    /// </summary>
    public partial class LPEditEntryView : UserControl
    {
        public LPEditEntryView()
        {
            InitializeComponent();
        }
    }
}
