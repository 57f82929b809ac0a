/*
 * Code-behind for a WPF view; its constructor only loads the XAML-defined components.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Administration.CreateSubject;

public partial class CreateEmployeeByIdentityView
{
    public CreateEmployeeByIdentityView()
    {
        InitializeComponent();
    }
}
