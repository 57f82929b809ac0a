/*
 * Declares an attached nullable SizeToContent property that dialog content sets to choose how
 * DialogHostView sizes itself. The default is null, and the host then falls back to
 * WidthAndHeight.
 */
namespace Telbezo.Infrastructure.Dialog
{
    public class DialogManagerHelper : System.Windows.DependencyObject
    {
        public static readonly System.Windows.DependencyProperty SizeToContentProperty = System.Windows.DependencyProperty.RegisterAttached(
            "SizeToContent", typeof(System.Windows.SizeToContent?), 
            typeof(DialogManagerHelper), 
            new System.Windows.PropertyMetadata(null));

        public static System.Windows.SizeToContent? GetSizeToContent(System.Windows.DependencyObject obj)
        {
            return (System.Windows.SizeToContent?)obj.GetValue(SizeToContentProperty);
        }

        public static void SetSizeToContent(System.Windows.DependencyObject obj, System.Windows.SizeToContent? value)
        {
            obj.SetValue(SizeToContentProperty, value);
        }
    }
}
