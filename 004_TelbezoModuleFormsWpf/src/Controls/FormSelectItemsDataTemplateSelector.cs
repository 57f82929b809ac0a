using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Module.Forms.Wpf.Controls {
    /// <summary>
    /// Picks the template of an entry of FormSelectItemsControl from the control's resources: a group
    /// ("GroupOfEntries"), the free-text entry ("NewEntry") or a plain entry ("Entry", or
    /// "MultiselectEntry" where several can be chosen).
    /// </summary>
    public class FormSelectItemsDataTemplateSelector(FormSelectItemsControl control) : DataTemplateSelector {
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            var key = item switch {
                FormSelectItemsControl.GroupOfEntries => "GroupOfEntries",
                FormSelectItemsControl.NewEntry => "NewEntry",
                _ => control.IsMultiselect ? "MultiselectEntry" : "Entry",
            };
            return control.TryFindResource(key) as DataTemplate ?? base.SelectTemplate(item, container);
        }
    }
}
