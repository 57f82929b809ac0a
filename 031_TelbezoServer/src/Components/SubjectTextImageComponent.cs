/*
 * Dialog body that receives a string through Content, which the dialog service fills in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Server.Components;

public partial class SubjectTextImageComponent : ComponentBase, IDialogContentComponent<string>
{
    [Parameter]
    public string Content { get; set; }
}
