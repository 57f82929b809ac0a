/*
 * Code-behind for the editing screen's view; the constructor only loads the layout declared in
 * XAML.
 */
using System.Windows;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Fensavio.LPEdit
{
    /// <summary>
    /// Interaction logic for LPEditView.xaml
    /// </summary>
    public partial class LPEditView : System.Windows.Controls.UserControl
    {
        public LPEditView()
        {
            InitializeComponent();
        }
    }
}
