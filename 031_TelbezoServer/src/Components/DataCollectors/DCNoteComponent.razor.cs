/*
 * Shows a lightweight "add note" button until it is clicked, then replaces it with an autofocused,
 * spellchecked text area whose edits are passed to OnInput. Once opened, the text area stays for
 * the life of the component, because isInput is only ever set to true.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Server.Components.DataCollectors;

public class DCNoteComponent : DCTextBaseComponent
{
    /// <summary>
    /// Starts false even if Value already holds text, so an existing note only becomes visible
    /// after the button is clicked.
    /// </summary>
    private bool isInput = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!isInput)
        {
            builder.OpenComponent<FluentButton>(0);
            builder.AddComponentParameter(1, "IconStart", new Icons.Regular.Size20.Note());
            builder.AddComponentParameter(2, "Class", "mb-1");
            // The click only flips the flag; the EventCallback bound to this component triggers
            // the re-render that swaps in the text area.
            builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { isInput = true; }));
            builder.AddComponentParameter(4, "Appearance", (Appearance?)Appearance.Lightweight);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, "Bemerkung hinzufügen")));
            builder.CloseComponent();
            return;
        }

        // Sequence numbers continue from 6 rather than restarting, which keeps the two branches
        // distinct in the render tree.
        builder.OpenComponent<FluentTextArea>(6);
        builder.AddComponentParameter(7, "Placeholder", "Bemerkung");
        builder.AddComponentParameter(8, "Spellcheck", (bool?)true);
        builder.AddComponentParameter(9, "Autofocus", true);
        builder.AddComponentParameter(10, "Class", "w-full");
        builder.AddComponentParameter(11, "Resize", (TextAreaResize?)TextAreaResize.Horizontal);
        builder.AddComponentParameter(12, "Value", Value);
        builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, OnInput));
        builder.AddComponentParameter(14, "ValueExpression", (Expression<Func<string>>)(() => Value));
        builder.CloseComponent();
    }
}
