/*
 * Keeps a string value in step with a list of codes and a place of action edited through
 * checkbox-style properties. When a new Value arrives, LVCodeAnalyser splits it into codes and
 * place. Each toggle or place change re-encodes the list with ToCode2 and passes the result to
 * OnInput.
 */
using Telbezo.Common;
using Telbezo.Data.LVCode.VALMETRA;

namespace Telbezo.Server.Components.DataCollectors
{
    public partial class DCPdsComponent
    {
        private List<string> _codes = new List<string>();

        private PlaceOfAction _placeOfAction;

        /// <summary>
        /// Holds the last string either parsed from Value or produced by InputValueChanged;
        /// OnValueChanged compares against it to skip parsing a string it already knows.
        /// </summary>
        private string? _value;

        private PlaceOfAction PlaceOfAction
        {
            get => _placeOfAction;
            set
            {
                // Only a real change re-encodes, so assigning the current place again does not
                // raise OnInput.
                if (_placeOfAction != value)
                {
                    _placeOfAction = value; InputValueChanged();
                }
            }
        }

        private int Span { get; set; }

        private bool A9
        {
            get => _codes.Contains("9");
            set => SetCode("9", value);
        }
        private bool A10
        {
            get => _codes.Contains("10");
            set => SetCode("10", value);
        }
        private bool A11
        {
            get => _codes.Contains("11");
            set => SetCode("11", value);
        }
        private bool A12
        {
            get => _codes.Contains("12");
            set => SetCode("12", value);
        }
        private bool A13
        {
            get => _codes.Contains("13");
            set => SetCode("13", value);
        }

        private LVDescriptionList LVDescriptionList { get; } = new LVDescriptionList();

        private string GetDescription(string key)
        {
            if (LVDescriptionList.Entries.TryGetValue(key, out string? value) == false)
            {
                return string.Empty;
            }
            return key + " " + value;
        }

        private void SetCode(string code, bool value)
        {
            // Adds only when absent and removes only when present, so the list holds no duplicates
            // and a toggle that changes nothing raises no input.
            if (value && _codes.Contains(code) == false)
            {
                _codes.Add(code);
                InputValueChanged();
            }
            else if (value == false && _codes.Contains(code))
            {
                _codes.Remove(code);
                InputValueChanged();
            }
        }

        protected override void OnParametersSet()
        {
            // Sums every "Span" entry whose value parses as an int, with unparsable entries
            // counting 0; e.g. "2" and "x" give 2, and a null collection gives 0.
            Span = SetValueProperty.Item1?.Where(x => x.Key == "Span").Select(x => (int.TryParse(x.Value, out int d) ? d : 0)).DefaultIfEmpty(0).Sum() ?? 0;
            OnValueChanged();
            base.OnParametersSet();
        }

        private void OnValueChanged()
        {
            if (_value == Value) { return; }

            LVCodeAnalyser analyser = new LVCodeAnalyser();

            var (codes, placeOfAction) = analyser.Parse(Value);

            _codes.Clear();
            _codes.AddRange(codes);
            // Writes the field, not the property, so loading a value does not re-encode it and
            // echo it back through OnInput.
            _placeOfAction = placeOfAction;

            _value = Value;
        }

        private void InputValueChanged()
        {
            LVCodeAnalyser analyser = new LVCodeAnalyser();

            // Setting _value before OnInput means that if Value comes back as this same string,
            // OnParametersSet skips parsing it again.
            _value = analyser.ToCode2(_codes, PlaceOfAction);

            OnInput(_value);
        }

    }
}
