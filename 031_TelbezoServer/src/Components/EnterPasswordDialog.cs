/*
 * Renders the body of a FluentUI dialog that asks the signed-in user to confirm their identity by
 * entering their password. The dialog host supplies Content, and the markup reads the user's name
 * and the retry count from it. The password field is bound two-way to Content.Password, so every
 * edit is written back into that same object. A wrong-password notice appears only once
 * Content.Retry has gone past the first attempt.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Server.Components
{
    public class EnterPasswordDialog : ComponentBase, IDialogContentComponent<EnterPasswordDialogData>
    {
        /// <summary>
        /// Supplied by the dialog host; BuildRenderTree dereferences it straight away, so it must
        /// be set before the first render.
        /// </summary>
        [Parameter] public EnterPasswordDialogData Content { get; set; } = default!;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // Zeile 1
            __builder.OpenElement(0, "p");
            __builder.AddContent(1, "Sie sind als '");
            __builder.AddContent(2, Content.Name);
            __builder.AddContent(3, "' angemeldet.");
            __builder.CloseElement();
            __builder.AddMarkupContent(4, "\r\n");

            // Zeile 2
            __builder.AddMarkupContent(5, "<p>Bestätigen Sie Ihre Identität, indem Sie Ihr Kennwort hier eingeben.</p>\r\n\r\n\r\n\r\n");

            // Zeile für FluentTextField
            __builder.OpenComponent<FluentTextField>(6);                     // Komponente öffnen
            __builder.AddAttribute(7, "Class", "my-2");                      // Attribut setzen
            __builder.AddAttribute(8, "Autofocus", true);                    // setze Fokus
            __builder.AddAttribute(9, nameof(FluentTextField.TextFieldType), (TextFieldType?)TextFieldType.Password);   // Attribut setzen
            __builder.AddAttribute(10, "Value", Content.Password);                      // Attribut setzen; Two-Way Binding
            // The callback is created with this component as receiver, so each typed value is
            // stored in Content.Password and the dialog re-renders.
            __builder.AddAttribute(11, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => Content.Password = __value)); // Attribut setzen ValueChanged
            // Lets the text field identify the bound property, for example for validation
            // messages.
            __builder.AddAttribute(12, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Content.Password));
            __builder.AddAttribute(13, nameof(FluentTextField.ChildContent), (RenderFragment)((__builder2) =>
            {
                __builder2.AddContent(14, "Kennwort");
            }));
            __builder.CloseComponent();                                       // Komponente schließen

            // Fehlermeldung
            if (Content.Retry > 1)
            {
                // Retry 1 shows nothing; from Retry 2 on, the notice is shown below the field.
                __builder.AddMarkupContent(15, "<p class=\"info\">Falsches Kennwort.</p>");
            }
        }
    }
}
