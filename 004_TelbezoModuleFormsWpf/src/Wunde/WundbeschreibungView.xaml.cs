using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Wunde
{
    /// <summary>
    /// One partial wound as assessed on a day (WundbeschreibungViewModel).
    /// </summary>
    public partial class WundbeschreibungView : UserControl
    {
        public WundbeschreibungView()
        {
            InitializeComponent();
        }
    }
}
