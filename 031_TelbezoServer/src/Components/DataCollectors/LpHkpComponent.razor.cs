/*
 * A Blazor component edits a code string through a set of counters (H01, H04–H17, H15k) and an
 * either-or pair of flags (H02, H03), and shows totals derived from that code. Parameter updates
 * flow in through OnParametersSet, where HKPLogic.ApplyCode spreads the code onto the properties.
 * User clicks flow out through the property setters into OnValueChanged, where HKPLogic.GetCode
 * rebuilds the code and CodeChanged reports it. Two flags, _meChangesValue and _meChangesCode,
 * stop each direction from feeding back into the other. BuildRenderTree draws the rows by hand
 * through helpers that each open their own region.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.FluentUI.AspNetCore.Components;
using Telbezo.Data.LVCode.HKP;
using Telbezo.Common;
using Telbezo.Common.Session;
using System.Linq;

namespace Telbezo.Server.Components.DataCollectors;

public class LpHkpComponent : ComponentBase, IHKPLeistungsvereinbarungen
{
    /// <summary>
    /// Two-way bound with CodeChanged; the component also writes this property itself in
    /// OnValueChanged so it holds the newly generated code before the parent passes it back.
    /// </summary>
    [Parameter]
    public string Code { get; set; }= default!;

    [Parameter]
    public EventCallback<string> CodeChanged { get; set; }

    /// <summary>
    /// Compared against the actions in the code to give Diff, and shown next to "Dauer:"; a null
    /// value counts as 0 in that comparison.
    /// </summary>
    [Parameter]
    public int? Span { get; set; }

    [Inject]
    private IAuthenticationContext AuthenticationContext { get; set; } = default!;

    /// <summary>
    /// Every setter of this shape stores the value and then calls OnValueChanged, so each single
    /// change, including one made by HKPLogic.ApplyCode, regenerates the code unless
    /// _meChangesValue is set.
    /// </summary>
    public int? H01
    {
        get { return _h01; }
        set
        {
            _h01 = value;
            OnValueChanged();
        }
    }

    /// <summary>
    /// Setting H02 to true clears H03 through its field, so no second regeneration runs; setting it
    /// to false leaves H03 as it is.
    /// </summary>
    public bool H02
    {
        get { return _h02; }
        set
        {
            _h02 = value;
            if (_h02 == true)
            {
                if (_h03 == true)
                {
                    _h03 = false;
                }
            }
            OnValueChanged();
        }
    }

    /// <summary>
    /// Mirrors H02: once H03 becomes true while H02 is true, H02 is cleared through its field, so
    /// at most one of the two is true after any setter call.
    /// </summary>
    public bool H03
    {
        get { return _h03; }
        set
        {
            _h03 = value;
            if (_h02 == true)
            {
                if (_h03 == true)
                {
                    _h02 = false;
                }
            }
            OnValueChanged();
        }
    }
    public int? H04
    {
        get { return _h04; }
        set
        {
            _h04 = value;
            OnValueChanged();
        }
    }

    public int? H05
    {
        get { return _h05; }
        set
        {
            _h05 = value;
            OnValueChanged();
        }
    }

    public int? H06
    {
        get { return _h06; }
        set
        {
            _h06 = value;
            OnValueChanged();
        }
    }

    public int? H07
    {
        get { return _h07; }
        set
        {
            _h07 = value;
            OnValueChanged();
        }
    }

    public int? H08
    {
        get { return _h08; }
        set
        {
            _h08 = value;
            OnValueChanged();
        }
    }

    public int? H09
    {
        get { return _h09; }
        set
        {
            _h09 = value;
            OnValueChanged();
        }
    }

    public int? H10
    {
        get { return _h10; }
        set
        {
            _h10 = value;
            OnValueChanged();
        }
    }

    public int? H11
    {
        get { return _h11; }
        set
        {
            _h11 = value;
            OnValueChanged();
        }
    }

    public int? H12
    {
        get { return _h12; }
        set
        {
            _h12 = value;
            OnValueChanged();
        }
    }

    public int? H13
    {
        get { return _h13; }
        set
        {
            _h13 = value;
            OnValueChanged();
        }
    }

    public int? H14
    {
        get { return _h14; }
        set
        {
            _h14 = value;
            OnValueChanged();
        }
    }

    /// <summary>
    /// Kept apart from H15; the middle section labels it "15" but looks up its description and
    /// increments it under the key "15k".
    /// </summary>
    public int? H15k
    {
        get { return _h15k; }
        set
        {
            _h15k = value;
            OnValueChanged();
        }
    }

    public int? H15
    {
        get { return _h15; }
        set
        {
            _h15 = value;
            OnValueChanged();
        }
    }

    public int? H16
    {
        get { return _h16; }
        set
        {
            _h16 = value;
            OnValueChanged();
        }
    }

    public int? H17
    {
        get { return _h17; }
        set
        {
            _h17 = value;
            OnValueChanged();
        }
    }

    /// <summary>
    /// Passed into every HKPLogic instance, and when false it disables the increment buttons for 06
    /// to 10.
    /// </summary>
    public bool MedLpEnabled
    {
        get { return _medLpEnabled; }
        set
        {
            _medLpEnabled = value;
            OnValueChanged();
        }
    }

    /// <summary>
    /// LP1 and LP2 are the LP sums of the code's actions split by LVCodeAnalyser.LP1Keys, and Diff
    /// is the span comparison that drives the caret badges; all three are recomputed only in
    /// OnParametersSet.
    /// </summary>
    public int LP1 { get; private set; }
    public int LP2 { get; private set; }
    public int Diff { get; private set; }

    /// <summary>
    /// Starts true so the buttons are enabled until the principal has been checked.
    /// </summary>
    private bool _medLpEnabled = true;
    /// <summary>
    /// Starts empty, so a first parameter set with an empty Code and a null Span matches the cache,
    /// applies nothing and leaves LP1, LP2 and Diff at 0.
    /// </summary>
    private string _currentCode = string.Empty;
    private int? _currentSpan;
    private int? _h01;
    private bool _h02;
    private bool _h03;
    private int? _h04;
    private int? _h05;
    private int? _h06;
    private int? _h07;
    private int? _h08;
    private int? _h09;
    private int? _h10;
    private int? _h11;
    private int? _h12;
    private int? _h13;
    private int? _h14;
    private int? _h15k;
    private int? _h15;
    private int? _h16;
    private int? _h17;

    /// <summary>
    /// _meChangesCode is true while this component is itself pushing a new code out;
    /// _meChangesValue is true while ApplyCode writes the properties, so their setters do not
    /// rebuild the code.
    /// </summary>
    private bool _meChangesCode = false;
    private bool _meChangesValue = false;
    private ITelbezoPrincipal? _principal;

    /// <summary>
    /// The null check limits the principal lookup to the first call; the framework runs
    /// OnParametersSet only after this task completes, so ApplyCode already sees the final
    /// MedLpEnabled.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (_principal is null)
        {
            _principal = await AuthenticationContext.GetPrincipal();
            // Assigned through the field so no code is generated before any code has been applied.
            _medLpEnabled = !_principal.TdIsInRole("Auszubildend");
        }
    }

    /// <summary>
    /// Works only when Code or Span differs from the cached pair, so repeated renders with the same
    /// parameters do not reapply the code or recount the LP values.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (Code != _currentCode || Span != _currentSpan)
        {
            _currentCode = Code;
            _currentSpan = Span;
            // Skipped when the new code comes from this component's own OnValueChanged, because
            // the properties already hold the values it was built from.
            if (_meChangesCode == false)
            {
                _meChangesValue = true;
                // Wrapping the call in _meChangesValue stops each property ApplyCode sets from
                // calling GetCode and raising CodeChanged in the middle of loading.
                new HKPLogic(MedLpEnabled).ApplyCode(this, Code);
                _meChangesValue = false;
            }

            var lvCodeAnalyser = new LVCodeAnalyser();
            // Each action is a tuple of a key (Item1) and an LP value (Item2), taken for today's
            // date.
            var actions = lvCodeAnalyser.GetLvAndLp(Code, DateTime.Today).ToArray();
            var lps = actions.Select(x => new { Is1 = LVCodeAnalyser.LP1Keys.Contains(x.Item1), LP = x.Item2 }).ToArray();
            // For example, the actions (a, 3) and (b, 5), where only a is in LP1Keys, give LP1 = 3
            // and LP2 = 5; a side with no actions sums to 0.
            LP1 = lps.Where((x) => x.Is1).Select(x => x.LP).DefaultIfEmpty(0).Sum();
            LP2 = lps.Where((x) => !x.Is1).Select(x => x.LP).DefaultIfEmpty(0).Sum();

            Diff = LVCodeAnalyser.CompareActionSpan(actions, Span ?? 0);
        }
    }


    /// <summary>
    /// Maps a suffix such as "05" or "15k" to the property H05 or H15k by reflection, so lp must
    /// match one of the public H properties exactly; an empty or null lp does nothing.
    /// </summary>
    public void AddLP(string lp)
    {
        if (!string.IsNullOrEmpty(lp))
        {
            var prop = GetType().GetProperty($"H{lp}", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            // The two flags are switched on instead of counted, and their setters clear the other
            // flag.
            if (prop.Name == "H02" || prop.Name == "H03") prop.SetValue(this, true);
            else
            {
                // A null count becomes 1, otherwise it goes up by one: H05 at 2 becomes 3. Each
                // SetValue runs the setter, so every call regenerates the code.
                var val = (int?)prop.GetValue(this);
                if (val.HasValue) prop.SetValue(this, val.Value + 1);
                else prop.SetValue(this, 1);
            }

        }
    }

    /// <summary>
    /// Builds the code from the current property values and sends it to the parent, unless the
    /// change came from ApplyCode.
    /// </summary>
    private void OnValueChanged()
    {
        if (!_meChangesValue)
        {
            var code = new HKPLogic(MedLpEnabled).GetCode(this);
            // Raised around the callback so that a parameter update arriving while the callback
            // runs synchronously is not applied back onto the properties.
            _meChangesCode = true;

            Code = code;
            // The continuation may run on another thread, so InvokeAsync moves the re-render back
            // onto the component's dispatcher once the parent has handled the new code.
            CodeChanged.InvokeAsync(code).ContinueWith(x => InvokeAsync(StateHasChanged));
            _meChangesCode = false;
        }
    }

    /// <summary>
    /// Builds four grid sections: a header with the caret badges, duration and LP2, the H02/H03
    /// row, the counters 04 to 16 with their button panel, and the counters 01, 15 and 17.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "grid grid-cols-[45px_35px__minmax(80px,1fr)_120px] w-full bg-gray-100");
        // The two branches use different sequence numbers, so the diff treats the highlighted and
        // plain badge as separate frames; the same applies at 19/20 and 32/33/34.
        if (Diff > 0)
        {
            RenderCaretBadge(builder, 2, "self-center place-self-center", Appearance.Neutral, new Icons.Regular.Size24.CaretDown(), true);
        }
        else
        {
            RenderCaretBadge(builder, 3, "self-center place-self-center", Appearance.Neutral, new Icons.Regular.Size24.CaretDown(), false);
        }
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "col-span-2 flex flex-row justify-between");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "self-center");
        builder.AddMarkupContent(8, "<span class=\"text-xs\">Dauer: </span>");
        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "text-base");
        builder.AddContent(11, Span);
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenComponent<FluentBadge>(12);
        builder.AddComponentParameter(13, "Circular", true);
        builder.AddComponentParameter(14, "Class", "self-center");
        builder.AddComponentParameter(15, "Appearance", (Appearance?)Appearance.Accent);
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(0, "LP: ");
            content.AddContent(1, LP2);
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "self-center flex flex-row");
        // Diff > 0 highlights the down caret and Diff < 0 the up caret; at 0 both stay disabled.
        if (Diff < 0)
        {
            RenderCaretBadge(builder, 19, "self-center", Appearance.Neutral, new Icons.Regular.Size24.CaretUp(), true);
        }
        else
        {
            RenderCaretBadge(builder, 20, "self-center", null, new Icons.Regular.Size24.CaretUp(), false);
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "grid grid-cols-[45px_35px__minmax(80px,1fr)_120px] w-full bg-gray-100");
        // H02 is checked first, so it wins if both flags were ever true.
        if (H02)
        {
            RenderToggleRow(builder, 32, "02", H02, value => H02 = value, () => H02, "place-self-center", "line-clamp-2 text-xs bg-gray-100");
        }
        else if (H03)
        {
            RenderToggleRow(builder, 33, "03", H03, value => H03 = value, () => H03, "self-center text-center", "line-clamp-2 text-xs");
        }
        else
        {
            // Three empty cells fill the first three grid columns, so the 02/03 buttons stay in
            // the fourth column when neither flag is set.
            builder.AddMarkupContent(34, "<div></div><div></div><div></div>");
        }
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "flex flex-row");
        RenderButton(builder, 37, "02", () => H02 = true);
        RenderButton(builder, 38, "03", () => H03 = true);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "grid grid-cols-[45px_35px__minmax(80px,1fr)_120px] w-full");
        // Each decrement reads null as 0; because the row and its button only appear when the
        // count is above 0, the lowest value reached by clicking is 0, which hides the row.
        RenderCountRow(builder, 52, "04", "04", "div", H04, () => H04 = H04.GetValueOrDefault() - 1);
        RenderCountRow(builder, 53, "05", "05", "p", H05, () => H05 = H05.GetValueOrDefault() - 1);
        RenderCountRow(builder, 54, "06", "06", "p", H06, () => H06 = H06.GetValueOrDefault() - 1);
        RenderCountRow(builder, 55, "07", "07", "p", H07, () => H07 = H07.GetValueOrDefault() - 1);
        RenderCountRow(builder, 56, "08", "08", "p", H08, () => H08 = H08.GetValueOrDefault() - 1);
        RenderCountRow(builder, 57, "09", "09", "p", H09, () => H09 = H09.GetValueOrDefault() - 1);
        RenderCountRow(builder, 58, "10", "10", "p", H10, () => H10 = H10.GetValueOrDefault() - 1);
        RenderCountRow(builder, 59, "11", "11", "p", H11, () => H11 = H11.GetValueOrDefault() - 1);
        RenderCountRow(builder, 60, "12", "12", "p", H12, () => H12 = H12.GetValueOrDefault() - 1);
        RenderCountRow(builder, 61, "13", "13", "p", H13, () => H13 = H13.GetValueOrDefault() - 1);
        RenderCountRow(builder, 62, "14", "14", "p", H14, () => H14 = H14.GetValueOrDefault() - 1);
        RenderCountRow(builder, 63, "15", "15k", "p", H15k, () => H15k = H15k.GetValueOrDefault() - 1);
        RenderCountRow(builder, 64, "16", "16", "p", H16, () => H16 = H16.GetValueOrDefault() - 1);
        // Placed in column 4 across the first five rows, next to the counter rows, whatever
        // counter rows are shown.
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "row-span-5 row-start-1 col-start-4 flex flex-col");
        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "class", "flex flex-row");
        RenderButton(builder, 69, "04", () => H04 = H04.GetValueOrDefault() + 1);
        RenderButton(builder, 70, "05", () => H05 = H05.GetValueOrDefault() + 1);
        // The buttons for 06 to 10 are disabled when MedLpEnabled is false; they can still be set
        // through AddLP or ApplyCode.
        RenderButton(builder, 71, "06", () => H06 = H06.GetValueOrDefault() + 1, !MedLpEnabled);
        builder.CloseElement();
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "flex flex-row");
        RenderButton(builder, 74, "07", () => H07 = H07.GetValueOrDefault() + 1, !MedLpEnabled);
        RenderButton(builder, 75, "08", () => H08 = H08.GetValueOrDefault() + 1, !MedLpEnabled);
        RenderButton(builder, 76, "09", () => H09 = H09.GetValueOrDefault() + 1, !MedLpEnabled);
        builder.CloseElement();
        builder.OpenElement(77, "div");
        builder.AddAttribute(78, "class", "flex flex-row");
        RenderButton(builder, 79, "10", () => H10 = H10.GetValueOrDefault() + 1, !MedLpEnabled);
        RenderButton(builder, 80, "11", () => H11 = H11.GetValueOrDefault() + 1);
        RenderButton(builder, 81, "12", () => H12 = H12.GetValueOrDefault() + 1);
        builder.CloseElement();
        builder.OpenElement(82, "div");
        builder.AddAttribute(83, "class", "flex flex-row");
        RenderButton(builder, 84, "13", () => H13 = H13.GetValueOrDefault() + 1);
        RenderButton(builder, 85, "14", () => H14 = H14.GetValueOrDefault() + 1);
        RenderButton(builder, 86, "15k", () => H15k = H15k.GetValueOrDefault() + 1);
        builder.CloseElement();
        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "class", "flex flex-row");
        RenderButton(builder, 89, "16", () => H16 = H16.GetValueOrDefault() + 1);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // This section uses narrower first columns and its own button panel in column 4, row 1.
        builder.OpenElement(90, "div");
        builder.AddAttribute(91, "class", "grid grid-cols-[25px_55px__minmax(80px,1fr)_120px] w-full  bg-gray-100");
        RenderCountRow(builder, 92, "01", "01", "p", H01, () => H01 = H01.GetValueOrDefault() - 1);
        RenderCountRow(builder, 93, "15", "15", "p", H15, () => H15 = H15.GetValueOrDefault() - 1);
        RenderCountRow(builder, 94, "17", "17", "p", H17, () => H17 = H17.GetValueOrDefault() - 1);
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "col-start-4 row-start-1 flex flex-col");
        builder.OpenElement(97, "div");
        builder.AddAttribute(98, "class", "flex flex-row");
        RenderButton(builder, 99, "01", () => H01 = H01.GetValueOrDefault() + 1);
        RenderButton(builder, 100, "15", () => H15 = H15.GetValueOrDefault() + 1);
        RenderButton(builder, 101, "17", () => H17 = H17.GetValueOrDefault() + 1);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The region gives the helper its own sequence numbering, so it can be called from several
    /// places with different outer sequence numbers. The appearance parameter is only added when
    /// one is given.
    /// </summary>
    private void RenderCaretBadge(RenderTreeBuilder builder, int sequence, string cssClass, Appearance? appearance, Icon icon, bool highlighted)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<FluentBadge>(0);
        builder.AddComponentParameter(1, "Circular", false);
        builder.AddComponentParameter(2, "Class", cssClass);
        if (appearance.HasValue)
        {
            builder.AddComponentParameter(3, "Appearance", appearance);
        }
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<FluentIcon<Icon>>(0);
            // A highlighted icon gets the warning colour; otherwise the icon itself is recoloured
            // to the disabled colour.
            if (highlighted)
            {
                content.AddComponentParameter(1, "Color", (Color?)Color.Warning);
                content.AddComponentParameter(2, "Value", icon);
            }
            else
            {
                content.AddComponentParameter(3, "Value", icon.WithColor(Color.Disabled));
            }
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Draws one cell per column: a key button that sets the flag to false, a checkbox bound
    /// through setValue and valueExpression, and the description looked up by key.
    /// </summary>
    private void RenderToggleRow(RenderTreeBuilder builder, int sequence, string key, bool value, Action<bool> setValue, Expression<Func<bool>> valueExpression, string checkboxClass, string descriptionClass)
    {
        builder.OpenRegion(sequence);
        RenderButton(builder, 0, key, () => setValue(false));
        builder.OpenComponent<FluentCheckbox>(1);
        builder.AddComponentParameter(2, "Class", checkboxClass);
        builder.AddComponentParameter(3, "Value", value);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.AddComponentParameter(5, "ValueExpression", valueExpression);
        builder.CloseComponent();
        builder.OpenElement(6, "p");
        builder.AddAttribute(7, "class", descriptionClass);
        builder.AddContent(8, LVDescriptionList.Instance.Convert(key));
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Writes nothing inside its region when count is null or not above 0, so those counters take
    /// no grid cells.
    /// </summary>
    private void RenderCountRow(RenderTreeBuilder builder, int sequence, string label, string key, string descriptionElement, int? count, Action decrement)
    {
        builder.OpenRegion(sequence);
        if (count > 0)
        {
            RenderButton(builder, 0, label, decrement);
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "font-medium text-center self-center");
            builder.AddContent(3, count);
            builder.CloseElement();
            builder.OpenElement(4, descriptionElement);
            builder.AddAttribute(5, "class", "line-clamp-2 text-xs");
            builder.AddContent(6, LVDescriptionList.Instance.Convert(key));
            builder.CloseElement();
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// The callback is created with this component as receiver, so the component re-renders after
    /// each click.
    /// </summary>
    private void RenderButton(RenderTreeBuilder builder, int sequence, string label, Action onClick, bool disabled = false)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<FluentButton>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(2, "Disabled", disabled);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, label)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

}
