/*
 * Edits an MKKP code string as nine on/off code checkboxes plus one radio group for the place of
 * action. When parameters arrive, LVCodeAnalyser parses the incoming Value into the _codes list
 * and _placeOfAction. Each user change goes through SetCode or the PlaceOfAction setter into
 * InputValueChanged, which rebuilds the string with ToCode2 and passes it to OnInput. The _value
 * field holds the last string seen or produced, so a Value that matches it is not parsed again.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;

namespace Telbezo.Server.Components.DataCollectors;

public class DCMkkpComponent : DCTextBaseComponent
{
    /// <summary>
    /// Selected codes as the strings "1" to "9", in the order they were parsed or checked; SetCode
    /// keeps each code in the list at most once.
    /// </summary>
    private List<string> _codes = new();
    private Data.LVCode.MKKP.PlaceOfAction _placeOfAction;
    /// <summary>
    /// Last code string either parsed from Value or sent through OnInput; OnValueChanged compares
    /// the next Value against it to decide whether to reparse.
    /// </summary>
    private string? _value;

    private Data.LVCode.MKKP.PlaceOfAction PlaceOfAction
    {
        get => _placeOfAction;
        set
        {
            // Only a real change rebuilds and emits the code string; OnValueChanged writes
            // _placeOfAction directly, so loading a Value never sends an input back.
            if (_placeOfAction != value)
            {
                _placeOfAction = value;
                InputValueChanged();
            }
        }
    }

    private int Span { get; set; }

    private Data.LVCode.MKKP.LVDescriptionList LVDescriptionList { get; } = new();

    /// <summary>
    /// Each of M1 to M9 ties one checkbox to whether its code is in _codes; a set goes through
    /// SetCode, so setting M4 to true adds "4" once and emits the new string.
    /// </summary>
    private bool M1
    {
        get => _codes.Contains("1");
        set => SetCode("1", value);
    }

    private bool M2
    {
        get => _codes.Contains("2");
        set => SetCode("2", value);
    }

    private bool M3
    {
        get => _codes.Contains("3");
        set => SetCode("3", value);
    }

    private bool M4
    {
        get => _codes.Contains("4");
        set => SetCode("4", value);
    }

    private bool M5
    {
        get => _codes.Contains("5");
        set => SetCode("5", value);
    }

    private bool M6
    {
        get => _codes.Contains("6");
        set => SetCode("6", value);
    }

    private bool M7
    {
        get => _codes.Contains("7");
        set => SetCode("7", value);
    }

    private bool M8
    {
        get => _codes.Contains("8");
        set => SetCode("8", value);
    }

    private bool M9
    {
        get => _codes.Contains("9");
        set => SetCode("9", value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each checkbox gets its own region, numbered 0 to 8, so the helper can reuse sequence
        // numbers 0 to 6 on every call without clashing; the setter lambda routes clicks back
        // through the matching M property.
        RenderCodeCheckbox(builder, 0, "1", M1, value => M1 = value, () => M1);
        RenderCodeCheckbox(builder, 1, "2", M2, value => M2 = value, () => M2);
        RenderCodeCheckbox(builder, 2, "3", M3, value => M3 = value, () => M3);
        RenderCodeCheckbox(builder, 3, "4", M4, value => M4 = value, () => M4);
        RenderCodeCheckbox(builder, 4, "5", M5, value => M5 = value, () => M5);
        RenderCodeCheckbox(builder, 5, "6", M6, value => M6 = value, () => M6);
        RenderCodeCheckbox(builder, 6, "7", M7, value => M7 = value, () => M7);
        RenderCodeCheckbox(builder, 7, "8", M8, value => M8 = value, () => M8);
        RenderCodeCheckbox(builder, 8, "9", M9, value => M9 = value, () => M9);

        // Region 9 follows the nine checkbox regions; the radio group is bound to PlaceOfAction,
        // whose setter emits the code string when the selection changes.
        builder.OpenRegion(9);
        builder.OpenComponent<FluentRadioGroup<Data.LVCode.MKKP.PlaceOfAction>>(0);
        builder.AddComponentParameter(1, "Name", "strings");
        builder.AddComponentParameter(2, "Label", "Einsatzort");
        builder.AddComponentParameter(3, "Value", PlaceOfAction);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<Data.LVCode.MKKP.PlaceOfAction>(this, value => { PlaceOfAction = value; }));
        builder.AddComponentParameter(5, "ValueExpression", (Expression<Func<Data.LVCode.MKKP.PlaceOfAction>>)(() => PlaceOfAction));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(radioBuilder =>
        {
            RenderPlaceOfActionRadio(radioBuilder, 0, Data.LVCode.MKKP.PlaceOfAction.Residence, "(1) Wohnort");
            RenderPlaceOfActionRadio(radioBuilder, 1, Data.LVCode.MKKP.PlaceOfAction.Kindergarten, "(2) Kindergarten");
            RenderPlaceOfActionRadio(radioBuilder, 2, Data.LVCode.MKKP.PlaceOfAction.School, "(3) Schule");
            RenderPlaceOfActionRadio(radioBuilder, 3, Data.LVCode.MKKP.PlaceOfAction.Hospital, "(4) Ambulanz/Krankenhaus");
            RenderPlaceOfActionRadio(radioBuilder, 4, Data.LVCode.MKKP.PlaceOfAction.Specialist, "(5) Niedergel.Fachärztin, -arzt");
            RenderPlaceOfActionRadio(radioBuilder, 5, Data.LVCode.MKKP.PlaceOfAction.Other, "(6) Sonstiger");
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Renders one labelled FluentCheckbox: value is the current state, setValue is wrapped in an
    /// EventCallback bound to this component so it re-renders after a click, and valueExpression
    /// completes the Value/ValueChanged binding.
    /// </summary>
    private void RenderCodeCheckbox(RenderTreeBuilder builder, int region, string code, bool value, Action<bool> setValue, Expression<Func<bool>> valueExpression)
    {
        builder.OpenRegion(region);
        builder.OpenElement(0, "div");
        builder.OpenComponent<FluentCheckbox>(1);
        builder.AddComponentParameter(2, "Value", value);
        builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
        builder.AddComponentParameter(4, "ValueExpression", valueExpression);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, GetDescription(code))));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(6, "\r\n");
        builder.CloseRegion();
    }

    /// <summary>
    /// Uses only its arguments, so it can be static; each radio carries one enum value and a fixed
    /// label, and the enclosing group reports which one is chosen.
    /// </summary>
    private static void RenderPlaceOfActionRadio(RenderTreeBuilder builder, int region, Data.LVCode.MKKP.PlaceOfAction value, string text)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<FluentRadio<Data.LVCode.MKKP.PlaceOfAction>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds a checkbox label from LVDescriptionList: key "4" with an entry gives "4 " followed by
    /// that entry, while a key with no entry yields an empty label.
    /// </summary>
    private string GetDescription(string key)
    {
        if (LVDescriptionList.Entries.TryGetValue(key, out var value))
        {
            return key + " " + value;
        }

        return string.Empty;
    }

    private void SetCode(string code, bool value)
    {
        // Both branches check membership first, so checking a code that is already present or
        // clearing one that is absent changes nothing and emits no input.
        if (value && !_codes.Contains(code))
        {
            _codes.Add(code);
            InputValueChanged();
        }
        else if (!value && _codes.Contains(code))
        {
            _codes.Remove(code);
            InputValueChanged();
        }
    }

    protected override void OnParametersSet()
    {
        Span = SetValueProperty.Item1?.Where(x => x.Key == "Span").Select(x => int.TryParse(x.Value, out var result) ? result : 0).DefaultIfEmpty(0).Sum() ?? 0;
        // Local state is synced from the incoming Value before the base class runs its own
        // parameter handling.
        OnValueChanged();
        base.OnParametersSet();
    }

    private void OnValueChanged()
    {
        // A Value equal to the cached string is either unchanged or the echo of a string this
        // component just emitted, so _codes is not rebuilt from it.
        if (_value == Value)
        {
            return;
        }

        var analyser = new Data.LVCode.MKKP.LVCodeAnalyser();
        var (codes, placeOfAction) = analyser.Parse(Value);
        // The list is replaced rather than merged, so codes missing from the new Value end up
        // unchecked.
        _codes.Clear();
        _codes.AddRange(codes);
        _placeOfAction = placeOfAction;

        _value = Value;
    }

    private void InputValueChanged()
    {
        var analyser = new Data.LVCode.MKKP.LVCodeAnalyser();
        // The produced string is cached before it is sent, so when it returns as Value,
        // OnValueChanged treats it as already known.
        _value = analyser.ToCode2(_codes, PlaceOfAction);
        OnInput(_value);
    }
}
