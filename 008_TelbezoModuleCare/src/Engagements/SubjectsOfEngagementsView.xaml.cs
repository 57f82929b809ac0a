/*
 * While the control is loaded, keeps the width of widthRoot2 equal to the visible width around
 * widthElement2 and updates it on each size change of that element.
 */
using System.Windows.Controls;
using Telbezo.Data.Cqrs.Engagements;

namespace Telbezo.Module.Care.Engagements;

public partial class SubjectsOfEngagementsView : UserControl
{
    public SubjectsOfEngagementsView()
    {
        InitializeComponent();
    }

    private void Run_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        // The size is applied once immediately, because no SizeChanged event may follow the Loaded
        // event.
        widthElement2.SizeChanged += WidthElementOnSizeChanged2;
        SetSize2(widthElement2);
    }

    private void Run_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
    {
        // Detaching on Unloaded stops resizing while the control is out of the tree, and the next
        // Loaded attaches it again.
        widthElement2.SizeChanged -= WidthElementOnSizeChanged2;
    }

    private void WidthElementOnSizeChanged2(object sender, System.Windows.SizeChangedEventArgs e)
    {
        SetSize2((System.Windows.FrameworkElement)sender);
    }

    private void SetSize2(System.Windows.FrameworkElement element)
    {
        // Under a ScrollContentPresenter the presenter's width is the visible viewport; otherwise
        // the element's own width is used.
        widthRoot2.Width = element.Parent is ScrollContentPresenter contentPresenter ? contentPresenter.ActualWidth : element.ActualWidth;
    }
}
