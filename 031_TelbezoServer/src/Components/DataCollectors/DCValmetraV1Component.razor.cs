/*
 * Keeps a list of string codes and a place-of-action value in step with the text Value. An
 * incoming Value is parsed by LVCodeAnalyser into that list and place, and any edit through the
 * A1–A8 toggles or PlaceOfAction rebuilds the text with ToCode2 and sends it out through OnInput.
 * The cached _value lets OnValueChanged skip parsing when Value equals the text last parsed or
 * produced.
 */
using Microsoft.AspNetCore.Components;
using Telbezo.Data.LVCode.VALMETRA;

namespace Telbezo.Server.Components.DataCollectors;

public partial class DCValmetraV1Component : DCTextBaseComponent
{
    private List<string> _codes = [];
    private LVDescriptionList LVDescriptionList { get; } = new();

    private PlaceOfAction _placeOfAction;
    private PlaceOfAction PlaceOfAction
    {
        get => _placeOfAction;
        set
        {
            // Equal values return early, so reassigning the same place raises no OnInput.
            if (_placeOfAction != value)
            {
                _placeOfAction = value;
                InputValueChanged();
            }
        }
    }
    private int Span { get; set; }

    private bool A1 { get => _codes.Contains("1"); set => SetCode("1", value); }
    private bool A2 { get => _codes.Contains("2"); set => SetCode("2", value); }
    private bool A3 { get => _codes.Contains("3"); set => SetCode("3", value); }
    private bool A4 { get => _codes.Contains("4"); set => SetCode("4", value); }
    private bool A5 { get => _codes.Contains("5"); set => SetCode("5", value); }
    private bool A6 { get => _codes.Contains("6"); set => SetCode("6", value); }
    private bool A7 { get => _codes.Contains("7"); set => SetCode("7", value); }
    private bool A8 { get => _codes.Contains("8"); set => SetCode("8", value); }

    /// <summary>
    /// Unknown keys give an empty string; a known key "3" whose entry is "X" gives "3 X".
    /// </summary>
    private string GetDescription(string key)
    {
        if (!LVDescriptionList.Entries.TryGetValue(key, out var description))
            return string.Empty;

        return $"{key} {description}";
    }

    /// <summary>
    /// The list changes, and InputValueChanged fires, only when membership really changes, so
    /// toggling an already set code adds no duplicate.
    /// </summary>
    private void SetCode(string code, bool value)
    {
        if (value)
        {
            if (!_codes.Contains(code))
            {
                _codes.Add(code);
                InputValueChanged();
            }
        }
        else
        {
            if (_codes.Contains(code))
            {
                _codes.Remove(code);
                InputValueChanged();
            }
        }
    }

    protected override void OnParametersSet()
    {
        // All "Span" entries are summed and non-numeric values count as 0, so values "2" and "x"
        // give 2; a null Item1 gives 0.
        Span = SetValueProperty.Item1?
            .Where(x => x.Key == "Span")
            .Select(x => int.TryParse(x.Value, out var span) ? span : 0)
            .DefaultIfEmpty(0)
            .Sum() ?? 0;

        OnValueChanged();

        base.OnParametersSet();
    }

    private string? _value;
    private void OnValueChanged()
    {
        if (_value == Value)
        {
            return;
        }

        var t = new LVCodeAnalyser().Parse(Value);
        var place = t.Item2;
        var codes = t.Item1;

        _codes.Clear();
        _codes.AddRange(codes);
        // The backing field is set directly so that loading a parsed place does not run
        // InputValueChanged and echo the value back through OnInput.
        _placeOfAction = place;
        _value = Value;
    }

    private void InputValueChanged()
    {
        var an = new LVCodeAnalyser();
        // _value is stored before OnInput, so when this text later arrives as Value,
        // OnValueChanged treats it as unchanged and does not parse it again.
        _value = an.ToCode2(_codes, PlaceOfAction);
        OnInput(_value);
    }
}
