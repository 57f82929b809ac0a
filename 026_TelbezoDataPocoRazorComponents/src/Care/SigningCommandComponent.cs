/*
 * Renders a toolbar row for a subject, with optional report and sign buttons on the left and a
 * date navigation strip on the right. Nothing here handles clicks. Each button only exposes
 * data-commandid, data-diff, data-date and the subject id as attributes for script to read. A
 * button appears only when the cascading CanExecute check approves its command for SubjectId.
 * IsMonthMode and HideDouble choose which buttons show and how far the single-step buttons jump.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Data.Poco.RazorComponents.Care;

public class SigningCommandComponent : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Formats today's local date shifted by diff days as dd-MM-yyyy, so data-date always
        // matches the offset in data-diff; for example, diff -1 yields yesterday's date.
        string getDate(int diff)
        {
            var __result = DateTime.Today;
            __result = __result.AddDays(diff);
            return __result.ToString("dd-MM-yyyy");
        }
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "flex flex-row justify-between justify-items-start w-full");
        // The left div is emitted even when it stays empty, so the flex row always has two
        // children and justify-between keeps the navigation at the right edge.
        __builder.OpenElement(2, "div");
        // Month mode hides both action buttons, leaving only the navigation strip.
        if (!IsMonthMode)
        {
            // CreateRNote and Sign are checked separately, so either button can appear without the
            // other.
            if (CanExecute.Invoke("CreateRNote", new CanExecuteContainer.Subject2(SubjectId)))
            {
                __builder.OpenElement(3, "button");
                __builder.AddAttribute(4, "type", "button");
                __builder.AddAttribute(5, "class", "btn btn-sm my-1 btn-primary");
                __builder.AddAttribute(6, "data-commandid", "CreateRNote");
                __builder.AddAttribute(7, "data-subjectid", SubjectId);
                __builder.AddMarkupContent(8, "\r\n                    Bericht\r\n                ");
                __builder.CloseElement();
            }
            if (CanExecute.Invoke("Sign", new CanExecuteContainer.Subject2(SubjectId)))
            {
                __builder.OpenElement(9, "button");
                __builder.AddAttribute(10, "type", "button");
                __builder.AddAttribute(11, "class", "btn btn-sm m-1 btn-secondary");
                __builder.AddAttribute(12, "data-commandid", "Sign");
                __builder.AddAttribute(13, "data-subjectid", SubjectId);
                __builder.AddMarkupContent(14, "\r\n                    abzeichnen\r\n                ");
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(15, "\r\n\r\n    ");
        __builder.OpenElement(16, "div");
        // Without DokuSelectDate permission the right div renders empty and no offsets are
        // computed.
        if (CanExecute.Invoke("DokuSelectDate", new CanExecuteContainer.Subject2(SubjectId)))
        {
            // All offsets are day counts relative to today, derived from the currently shown
            // offset Diff; in day mode with Diff 5 they come out as c 2, i 4, t 6 and x 8.
            var c = Diff - 3;
            // In month mode the single steps instead move one calendar month from the shown day
            // and convert back to a day count from today. Their length therefore follows the month
            // length, and AddMonths clamps to the last day when the target month is shorter.
            var i = !IsMonthMode ?
                Diff - 1 :
                DateTime.Today.AddDays(Diff).AddMonths(-1).Subtract(DateTime.Today).Days;
            var t = !IsMonthMode ?
                Diff + 1 :
                DateTime.Today.AddDays(Diff).AddMonths(1).Subtract(DateTime.Today).Days;
            var x = Diff + 3;

            // The three-day jumps exist only in day mode and can also be turned off with
            // HideDouble; otherwise c and x are computed but not rendered.
            if (!IsMonthMode && !HideDouble)
            {
                __builder.OpenElement(17, "button");
                __builder.AddAttribute(18, "type", "button");
                __builder.AddAttribute(19, "class", "btn btn-sm my-0.5");
                __builder.AddAttribute(20, "title", "Tage zurückblättern");
                __builder.AddAttribute(21, "data-commandid", "DokuSelectDate");
                __builder.AddAttribute(22, "data-diff", c);
                __builder.AddAttribute(23, "data-date", getDate(c));
                __builder.AddAttribute(24, "data-subjecid", SubjectId);
                {
                    // The icon has pointer-events-none so a click on it lands on the button
                    // element, which carries the data attributes.
                    __builder.OpenComponent<FluentIcon<Icons.Regular.Size20.ChevronDoubleLeft>>(25);
                    __builder.AddComponentParameter(26, "Class", "pointer-events-none");
                    __builder.AddComponentParameter(27, "Value", new Icons.Regular.Size20.ChevronDoubleLeft());
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
            }
            __builder.OpenElement(28, "button");
            __builder.AddAttribute(29, "type", "button");
            __builder.AddAttribute(30, "class", "btn btn-sm my-0.5");
            __builder.AddAttribute(31, "title", "zurückblättern");
            __builder.AddAttribute(32, "data-commandid", "DokuSelectDate");
            __builder.AddAttribute(33, "data-diff", i);
            __builder.AddAttribute(34, "data-date", getDate(i));
            __builder.AddAttribute(35, "data-subjecid", SubjectId);
            {
                __builder.OpenComponent<FluentIcon<Icons.Regular.Size20.ChevronLeft>>(36);
                __builder.AddComponentParameter(37, "Class", "pointer-events-none");
                __builder.AddComponentParameter(38, "Value", new Icons.Regular.Size20.ChevronLeft());
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.OpenElement(39, "button");
            __builder.AddAttribute(40, "type", "button");
            __builder.AddAttribute(41, "class", "btn btn-sm my-0.5");
            __builder.AddAttribute(42, "title", "zu heute");
            __builder.AddAttribute(43, "data-commandid", "DokuSelectDate");
            // The today button always targets offset 0, whatever Diff or the mode is.
            __builder.AddAttribute(44, "data-diff", "0");
            __builder.AddAttribute(45, "data-date", getDate(0));
            __builder.AddAttribute(46, "data-subjecid", SubjectId);
            {
                __builder.OpenComponent<FluentIcon<Icons.Regular.Size20.CenterHorizontal>>(47);
                __builder.AddComponentParameter(48, "Class", "pointer-events-none");
                __builder.AddComponentParameter(49, "Value", new Icons.Regular.Size20.CenterHorizontal());
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            __builder.OpenElement(50, "button");
            __builder.AddAttribute(51, "type", "button");
            __builder.AddAttribute(52, "class", "btn btn-sm my-0.5");
            __builder.AddAttribute(53, "title", "vorblättern");
            __builder.AddAttribute(54, "data-commandid", "DokuSelectDate");
            __builder.AddAttribute(55, "data-diff", t);
            __builder.AddAttribute(56, "data-date", getDate(t));
            __builder.AddAttribute(57, "data-subjecid", SubjectId);
            {
                __builder.OpenComponent<FluentIcon<Icons.Regular.Size20.ChevronRight>>(58);
                __builder.AddComponentParameter(59, "Class", "pointer-events-none");
                __builder.AddComponentParameter(60, "Value", new Icons.Regular.Size20.ChevronRight());
                __builder.CloseComponent();
            }
            __builder.CloseElement();

            // Uses the same condition as the back-three-days button, so the double arrows appear
            // or disappear as a pair.
            if (!IsMonthMode && !HideDouble)
            {
                __builder.OpenElement(61, "button");
                __builder.AddAttribute(62, "type", "button");
                __builder.AddAttribute(63, "class", "btn btn-sm m-0.5");
                __builder.AddAttribute(64, "title", "Tage vorblättern");
                __builder.AddAttribute(65, "data-commandid", "DokuSelectDate");
                __builder.AddAttribute(66, "data-diff", x);
                __builder.AddAttribute(67, "data-date", getDate(x));
                __builder.AddAttribute(68, "data-subjecid", SubjectId);
                {
                    __builder.OpenComponent<FluentIcon<Icons.Regular.Size20.ChevronDoubleRight>>(69);
                    __builder.AddComponentParameter(70, "Class", "pointer-events-none");
                    __builder.AddComponentParameter(71, "Value", new Icons.Regular.Size20.ChevronDoubleRight());
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
            }
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
    /// <summary>
    /// SubjectId is nullable and is passed unchanged to every permission check and data attribute.
    /// </summary>
    [Parameter, SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Compatibility with js script")]
    public Guid? SubjectId { get; set; }
    /// <summary>
    /// Diff is the offset in days from today of the date currently shown, and every navigation
    /// target is computed from it.
    /// </summary>
    [Parameter, SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Compatibility with js script")]
    public int Diff { get; set; }
    [Parameter, SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Compatibility with js script")]
    public bool IsMonthMode { get; set; }
    [Parameter, SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Compatibility with js script")]
    public bool HideDouble { get; set; }

    /// <summary>
    /// Without a cascaded container, the AlwaysFalse default is what every permission check in this
    /// component calls.
    /// </summary>
    [CascadingParameter, SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Compatibility with js script")]
    public CanExecuteContainer CanExecute { get; set; } = CanExecuteContainer.AlwaysFalse;
}
