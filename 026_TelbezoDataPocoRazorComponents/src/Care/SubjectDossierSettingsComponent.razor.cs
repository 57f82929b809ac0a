/*
 * Dialog body with two FluentCheckboxes that edit the IncludeJournals and IncludeRNotes flags of
 * the Settings object passed in as Content. The private properties read and write Content
 * directly, so the caller that opened the dialog sees each change on its own object. Content must
 * be set before the first render, because every read dereferences it with the null-forgiving
 * operator and a null throws NullReferenceException.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;
using System;
using System.Linq.Expressions;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SubjectDossierSettingsComponent : ComponentBase, IDialogContentComponent<SubjectDossierSettingsComponent.Settings>
{
    [Parameter] public Settings? Content { get; set; }

    bool IncludeJournals
    {
        get => Content!.IncludeJournals;
        set => Content!.IncludeJournals = value;
    }

    bool IncludeRNotes
    {
        get => Content!.IncludeRNotes;
        set => Content!.IncludeRNotes = value;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "m-2");
        builder.OpenComponent<FluentCheckbox>(2);
        builder.AddComponentParameter(3, "Label", "Doku");
        builder.AddComponentParameter(4, "Value", IncludeJournals);
        // ValueChanged writes back through the property into Content, and ValueExpression hands
        // the checkbox an expression that identifies the bound value, the same pair that two-way
        // binding would generate.
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => IncludeJournals = value));
        builder.AddComponentParameter(6, "ValueExpression", (Expression<Func<bool>>)(() => IncludeJournals));
        builder.CloseComponent();
        builder.CloseElement();

        builder.AddMarkupContent(7, "\r\n\r\n");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "m-2");
        builder.OpenComponent<FluentCheckbox>(10);
        builder.AddComponentParameter(11, "Label", "Berichte");
        builder.AddComponentParameter(12, "Value", IncludeRNotes);
        builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => IncludeRNotes = value));
        builder.AddComponentParameter(14, "ValueExpression", (Expression<Func<bool>>)(() => IncludeRNotes));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Mutable holder for the two choices; the dialog edits this instance in place.
    /// </summary>
    public class Settings
    {
        public bool IncludeJournals { get; set; }
        public bool IncludeRNotes { get; set; }
    }
}
