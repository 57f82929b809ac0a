using System.Windows.Controls;

namespace Telbezo.Module.Administration.VereinsManager;

/// <summary>
/// Interaction logic for ConnectEditView.xaml
/// </summary>
public partial class ConnectEditView : UserControl
{
  /// <summary>
  /// All behaviour lives in ConnectEditViewModel; the view only binds to it.
  /// </summary>
  public ConnectEditView()
  {
    InitializeComponent();
  }
}
