/*
 * While the control is loaded, keeps the width of widthRoot equal to the visible width around
 * widthElement and updates it whenever that element's size changes.
 */
using System.Windows.Controls;
using Telbezo.Data.Cqrs.Engagements;

namespace Telbezo.Module.Care.Engagements;

public partial class EngagementsView : UserControl
{
    public EngagementsView()
    {
        InitializeComponent();
    }

    private void Run_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        // The size is applied once right away, because no SizeChanged event may follow the Loaded
        // event.
        widthElement.SizeChanged += WidthElementOnSizeChanged;
        SetSize(widthElement);
    }

    private void Run_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
    {
        // Detaching on Unloaded stops the handler from running while the control is out of the
        // tree, and Loaded attaches it again.
        widthElement.SizeChanged -= WidthElementOnSizeChanged;
    }

    private void WidthElementOnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
    {
        SetSize((System.Windows.FrameworkElement)sender);
    }

    private void SetSize(System.Windows.FrameworkElement element)
    {
        // Inside a scroll viewer the presenter's ActualWidth is the visible viewport, whereas the
        // element's own width can grow with its content.
        widthRoot.Width = element.Parent is ScrollContentPresenter contentPresenter ? contentPresenter.ActualWidth : element.ActualWidth;
    }
}
