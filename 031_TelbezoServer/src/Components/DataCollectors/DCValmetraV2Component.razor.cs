/*
 * Keeps a text value in sync with a set of ticked codes and a place of action.
 * LVCodeAnalyser.Parse fills _codes and _placeOfAction from an incoming Value, and _value caches
 * the last string seen. The A properties and the PlaceOfAction setter change that state, then
 * rebuild the string with ToCode2 and send it through OnInput.
 */
using Telbezo.Data.LVCode.VALMETRA;

namespace Telbezo.Server.Components.DataCollectors;

public partial class DCValmetraV2Component : DCTextBaseComponent
{


    private List<string> _codes = new List<string>();
    private PlaceOfAction _placeOfAction;
    private string _value;

    private LVDescriptionList LVDescriptionList { get; } = new LVDescriptionList();

    private PlaceOfAction PlaceOfAction
    {
        get => _placeOfAction;
        set
        {
            // Only a real change is sent on, so setting the same place again does not call
            // OnInput.
            if (_placeOfAction != value)
            {
                _placeOfAction = value;
                InputValueChanged();
            }
        }
    }

    private int Span { get; set; }

    private string GetDescription(string key)
    {
        // Known keys give "key description". Unknown keys give an empty string.
        if (LVDescriptionList.Entries.TryGetValue(key, out var desc))
        {
            return key + " " + desc;
        }
        return string.Empty;
    }


    private bool A1
    {
        get => _codes.Contains("1");
        set => SetCode("1", value);
    }

    private bool A14
    {
        get => _codes.Contains("14");
        set => SetCode("14", value);
    }

    private bool A15
    {
        get => _codes.Contains("15");
        set => SetCode("15", value);
    }

    private bool A3
    {
        get => _codes.Contains("3");
        set => SetCode("3", value);
    }

    private bool A4
    {
        get => _codes.Contains("4");
        set => SetCode("4", value);
    }

    private bool A5
    {
        get => _codes.Contains("5");
        set => SetCode("5", value);
    }

    private bool A6
    {
        get => _codes.Contains("6");
        set => SetCode("6", value);
    }

    private bool A7
    {
        get => _codes.Contains("7");
        set => SetCode("7", value);
    }

    private bool A8
    {
        get => _codes.Contains("8");
        set => SetCode("8", value);
    }



    private void SetCode(string code, bool value)
    {
        // Checks for the code before adding it, so _codes never holds duplicates and only real
        // changes are sent on.
        if (value == true && !_codes.Contains(code))
        {
            _codes.Add(code);
            InputValueChanged();
        }

        if (value == false && _codes.Contains(code))
        {
            _codes.Remove(code);
            InputValueChanged();
        }
    }

    protected override void OnParametersSet()
    {
        this.Span = SetValueProperty.Item1?.Where(x => x.Key == "Span").Select(x => int.TryParse(x.Value, out var i) ? i : 0).DefaultIfEmpty().Sum() ?? 0;
        // Syncs the codes before base handling, so the state already matches the current Value.
        this.OnValueChanged();
        base.OnParametersSet();
    }

    private void OnValueChanged()
    {
        // When Value equals the string this component last emitted, parsing is skipped, so its own
        // output is not read back in.
        if (this._value == this.Value)
        {
            return;
        }
        var analyser = new LVCodeAnalyser();
        (var codes, var place) = analyser.Parse(this.Value);
        this._codes.Clear();
        this._codes.AddRange(codes);
        // Sets the field and not the property, so parsing does not trigger InputValueChanged and
        // emit the value again.
        this._placeOfAction = place;
        this._value = this.Value;
    }



    private void InputValueChanged()
    {
        var analyser = new LVCodeAnalyser();
        // _value is updated before OnInput so the later parameter pass sees a match and does not
        // re-parse.
        _value = analyser.ToCode2(_codes, PlaceOfAction);
        this.OnInput(_value);
    }
}
