using Telbezo.Data.Forms;

namespace Telbezo.Data.Views.Components;

/// <summary>
/// The text of a form type on the form pages' filter buttons: its name; a number that names no
/// form type stays a number.
/// </summary>
public class FormTypesToStringConverter
{
    public string Convert(FormTypes formType) => formType.ToString();

    public string Convert(int formType) => Convert((FormTypes)formType);
}
