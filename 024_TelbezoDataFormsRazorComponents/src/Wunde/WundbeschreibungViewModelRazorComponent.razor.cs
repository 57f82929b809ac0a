/*
 * Renders one wound assessment as a card: its fields, an optional markdown remark, action buttons,
 * an image and, for closed wounds, a closing note. The image URL is worked out once in
 * OnInitializedAsync and only read while rendering. Which buttons appear depends on whether the
 * assessment date is today or later, on the CanExecute container cascaded from an ancestor, and on
 * whether the form context reports more than one form, which marks this as a part wound.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Forms.Wunde;
using Telbezo.Data.Poco.RazorComponents;
using Telbezo.Data.Poco.RazorComponents.Components;

namespace Telbezo.Data.Forms.RazorComponents.Wunde;

public class WundbeschreibungComponent : TdFormComponentBase<WundbeschreibungViewModel>
{
    #region private fields
    private string? ImageDataUrl { get; set; }
    #endregion
    #region Public properties
    /// <summary>
    /// Falls back to CanExecuteContainer.AlwaysFalse when no ancestor cascades a value, so the
    /// property is never null when the buttons are checked.
    /// </summary>
    [CascadingParameter]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
    #endregion
    #region Protected and Private methods
    /// <summary>
    /// Blazor runs OnInitializedAsync once per component instance, so ImageDataUrl is not
    /// recomputed when VM or Context change in a later parameter update. The method returns early
    /// without calling the base method when either parameter is null, which leaves ImageDataUrl
    /// null and the figure empty.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (VM is null || Context is null) return;
        var img = VM?.Image;
        var staff = Context.GetValue<Uid>("SubjectTextId");
        // A current image gives a URL built from the context's SubjectTextId plus that image's
        // hash and size; without a current image, the previous image's own SubjectTextId, Hash2
        // and Size are used instead; with neither, no image is shown.
        if (img is not null && staff != null)
            ImageDataUrl = $"./stimages/{staff.ToGuidString()}?hash2={img.GetUniqueHashCode()}&size={(int)img.Size}";
        else if (img is null && VM.PreviousImage is not null)
        {
            ImageDataUrl = $"./stimages/{VM.PreviousImage.SubjectTextId.ToGuidString()}?hash2={VM.PreviousImage.Hash2}&size={(int)VM.PreviousImage.Size}";
        }
        await base.OnInitializedAsync();
    }
    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "wound card lg:card-side bg-base-100 border border-gray-600");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "card-body p-1 gap-0 text-base");
        foreach (var field in VM.GetFields())
        {
            __builder.OpenComponent<FieldComponent>(4);
            __builder.AddComponentParameter(5, "Field", (object?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Field>((Field?)(field)));
            __builder.CloseComponent();
        }

        if (!string.IsNullOrEmpty(VM.Bemerkung))
        {
            __builder.OpenComponent<MarkdownComponent>(6);
            __builder.AddComponentParameter(7, "Content", (string?)global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(VM.Bemerkung));
            __builder.CloseComponent();
        }

        if (!VM.IsHidden)
        {
            __builder.OpenElement(8, "div");
            __builder.AddAttribute(9, "class", "w-full");
            // An assessment dated today or later can only be changed; an older one instead offers
            // a new assessment, plus a no-change assessment when this is not a part wound.
            if ((VM.Date) >= LocalDate.Today)
            {
                if (CanExecute.Invoke("ChangeWound", VM))
                {
                    __builder.OpenElement(10, "button");
                    __builder.AddAttribute(11, "class", "btn btn-secondary btn-sm");
                    // Each button only carries identifiers and a command name in data attributes;
                    // nothing in this component handles a click.
                    __builder.AddAttribute(12, "data-subjecttextid", VM.SubjectTextId);
                    __builder.AddAttribute(13, "data-subjectid", VM.SubjectId);
                    __builder.AddAttribute(14, "data-objectid", VM.ObjectId);
                    __builder.AddAttribute(15, "data-key", VM.Key);
                    __builder.AddAttribute(16, "data-commandid", "ChangeWound");
                    __builder.AddMarkupContent(17, "\r\n                            Bewertung ändern\r\n                        ");
                    __builder.CloseElement();
                }
            }
            else if (CanExecute.Invoke("CreateWound", VM))
            {
                __builder.OpenElement(18, "button");
                __builder.AddAttribute(19, "class", "btn btn-primary btn-sm");
                __builder.AddAttribute(20, "data-subjectid", VM.SubjectId);
                __builder.AddAttribute(21, "data-objectid", VM.ObjectId);
                __builder.AddAttribute(22, "data-key", VM.Key);
                __builder.AddAttribute(23, "data-commandid", "CreateWound");
                __builder.AddMarkupContent(24, "\r\n                            neue Bewertung\r\n                        ");
                __builder.CloseElement();
                // The no-change button is left out for part wounds, that is, when FormIndexTotal
                // is above 1.
                if (!IsTeilWunde())
                {
                    __builder.OpenElement(25, "button");
                    __builder.AddAttribute(26, "class", "btn btn-primary btn-sm ml-1");
                    __builder.AddAttribute(27, "data-subjectid", VM.SubjectId);
                    __builder.AddAttribute(28, "data-objectid", VM.ObjectId);
                    __builder.AddAttribute(29, "data-key", VM.Key);
                    __builder.AddAttribute(30, "data-commandid", "CreateWoundNoChange");
                    __builder.AddMarkupContent(31, "\r\n                                Keine Veränderung\r\n                            ");
                    __builder.CloseElement();
                }
            }

            // Offered whenever CanExecute allows it, independent of the date branch above.
            if (CanExecute.Invoke("HideWound", VM))
            {
                __builder.OpenElement(32, "button");
                __builder.AddAttribute(33, "class", "btn btn-secondary btn-sm ml-1");
                __builder.AddAttribute(34, "data-objectid", VM.ObjectId);
                __builder.AddAttribute(35, "data-subjectid", VM.SubjectId);
                __builder.AddAttribute(36, "data-key", VM.Key);
                __builder.AddAttribute(37, "data-commandid", "HideWound");
                __builder.AddMarkupContent(38, "\r\n                        Wunde abschließen\r\n                    ");
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.AddMarkupContent(39, "\r\n\r\n    ");
        __builder.OpenElement(40, "figure");
        // The figure element is always emitted, and stays empty when OnInitializedAsync set no
        // URL.
        if (!string.IsNullOrEmpty(ImageDataUrl))
        {
            __builder.OpenElement(41, "div");
            __builder.AddAttribute(42, "class", "w-full p-1");
            __builder.OpenElement(43, "img");
            __builder.AddAttribute(44, "class", "m-1 h-auto object-contain");
            __builder.AddAttribute(45, "src", ImageDataUrl);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.CloseElement();
        // A closed wound gets a sentence below the card, with the closing date when IsHiddenAt is
        // set and without a date otherwise.
        if (VM.IsHidden)
        {
            var what = IsTeilWunde() ? "Teilwunde" : "Wunde";
            if (VM.IsHiddenAt != null)
            {
                __builder.OpenElement(46, "p");
                __builder.AddContent(47, "Diese ");
                __builder.AddContent(48, what);
                __builder.AddContent(49, " wurde am ");
                __builder.AddContent(50, VM.IsHiddenAt.ToDateTimeEx2().ToString("dd.MM.yyyy"));
                __builder.AddContent(51, " abgeschlossen.");
                __builder.CloseElement();
            }
            else
            {
                __builder.OpenElement(52, "p");
                __builder.AddContent(53, "Diese ");
                __builder.AddContent(54, what);
                __builder.AddContent(55, " ist abgeschlossen.");
                __builder.CloseElement();
            }
        }

    }
    /// <summary>
    /// Reads FormIndexTotal from the context given to this component; a total of 2 or more counts
    /// as a part wound, a total of 1 does not.
    /// </summary>
    private bool IsTeilWunde() => Context.GetValue<int>("FormIndexTotal") > 1;

}
