using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Wunde
{
    /// <summary>
    /// The wound documentation (WundbeschreibungenViewModel): its open and closed partial wounds,
    /// the treatment and the closing report.
    /// </summary>
    public partial class WundbeschreibungenView : UserControl
    {
        public WundbeschreibungenView()
        {
            InitializeComponent();
        }
    }
}
