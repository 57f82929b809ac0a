/*
 * A WPF control keeps a set of nullable counters and two boolean flags in sync with a single Code
 * string, all bindable two-way. Any value change runs through ValueChanged, which asks HKPLogic
 * (built from MedLpEnabled) for the code and writes it to Code. A Code change runs CodeChanged,
 * which has HKPLogic apply the string back onto the properties. The guard fields _meChangesCode
 * and _meChangesValue stop each direction from triggering the other while it writes. AddLP bumps a
 * counter or sets a flag by name, and Lp2InfoConverter formats a counter for display.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telbezo.Data.LVCode.HKP;

namespace Telbezo.Module.Fensavio.HKP;

public class Leistungsvereinbarungen : Control, IHKPLeistungsvereinbarungen
{
    /// <summary>
    /// Every counter registration follows this pattern: default null, two-way by default,
    /// OnValueChanged to rebuild Code, and CoerceValue to turn negatives into null.
    /// </summary>
    public static readonly DependencyProperty H17Property = DependencyProperty.Register(
        nameof(H17), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H16Property = DependencyProperty.Register(
        nameof(H16), typeof(int?), typeof(Leistungsvereinbarungen),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H15kProperty = DependencyProperty.Register(
        nameof(H15k), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H15Property = DependencyProperty.Register(
        nameof(H15), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H14Property = DependencyProperty.Register(
        nameof(H14), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H13Property = DependencyProperty.Register(
        nameof(H13), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H12Property = DependencyProperty.Register(
        nameof(H12), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H11Property = DependencyProperty.Register(
        nameof(H11), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H10Property = DependencyProperty.Register(
        nameof(H10), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H09Property = DependencyProperty.Register(
        nameof(H09), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H08Property = DependencyProperty.Register(
        nameof(H08), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H07Property = DependencyProperty.Register(
        nameof(H07), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H06Property = DependencyProperty.Register(
        nameof(H06), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H05Property = DependencyProperty.Register(
        nameof(H05), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    public static readonly DependencyProperty H04Property = DependencyProperty.Register(
        nameof(H04), typeof(int?), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    /// <summary>
    /// H03 and H02 are plain bools with no coercion; ValueChanged clears one when the other changes
    /// while it is set.
    /// </summary>
    public static readonly DependencyProperty H03Property = DependencyProperty.Register(
        nameof(H03), typeof(bool), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty H02Property = DependencyProperty.Register(
        nameof(H02), typeof(bool), typeof(Leistungsvereinbarungen),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty H01Property = DependencyProperty.Register(
        nameof(H01), typeof(int?), typeof(Leistungsvereinbarungen),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged, CoerceValue));

    /// <summary>
    /// Code changes go to OnCodeChanged, which pushes the string back into the individual
    /// properties unless the control wrote it itself.
    /// </summary>
    public static readonly DependencyProperty CodeProperty = DependencyProperty.Register(
        nameof(Code), typeof(string), typeof(Leistungsvereinbarungen), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnCodeChanged));

    /// <summary>
    /// There is no change callback, so toggling MedLpEnabled doesn't recompute Code on its own; the
    /// new setting reaches HKPLogic only on the next value or Code change.
    /// </summary>
    public static readonly DependencyProperty MedLpEnabledProperty = DependencyProperty.Register(
        nameof(MedLpEnabled), typeof(bool), typeof(Leistungsvereinbarungen), 
        new PropertyMetadata(true));
    
    /// <summary>
    /// Raised while ValueChanged writes Code, so the resulting OnCodeChanged doesn't apply the
    /// freshly built code back onto the properties.
    /// </summary>
    private bool _meChangesCode;
    /// <summary>
    /// Raised while CodeChanged applies a code or while ValueChanged clears the opposing flag;
    /// while it is set, value changes don't rebuild Code.
    /// </summary>
    private bool _meChangesValue;

    static Leistungsvereinbarungen()
    {
        // Points the default style key at this type so the control picks up its themed template.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
            typeof(Leistungsvereinbarungen), new FrameworkPropertyMetadata(typeof(Leistungsvereinbarungen)));
    }

    public Leistungsvereinbarungen()
    {
        // Focus skips the control itself when tabbing.
        IsTabStop = false;
    }
    public int? H01
    {
        get => (int?)GetValue(H01Property);
        set => SetValue(H01Property, value);
    }

    public bool H02
    {
        get => (bool)GetValue(H02Property);
        set => SetValue(H02Property, value);
    }

    public bool H03
    {
        get => (bool)GetValue(H03Property);
        set => SetValue(H03Property, value);
    }

    public int? H04
    {
        get => (int?)GetValue(H04Property);
        set => SetValue(H04Property, value);
    }

    public int? H05
    {
        get => (int?)GetValue(H05Property);
        set => SetValue(H05Property, value);
    }

    public int? H06
    {
        get => (int?)GetValue(H06Property);
        set => SetValue(H06Property, value);
    }

    public int? H07
    {
        get => (int?)GetValue(H07Property);
        set => SetValue(H07Property, value);
    }

    public int? H08
    {
        get => (int?)GetValue(H08Property);
        set => SetValue(H08Property, value);
    }

    public int? H09
    {
        get => (int?)GetValue(H09Property);
        set => SetValue(H09Property, value);
    }

    public int? H10
    {
        get => (int?)GetValue(H10Property);
        set => SetValue(H10Property, value);
    }

    public int? H11
    {
        get => (int?)GetValue(H11Property);
        set => SetValue(H11Property, value);
    }

    public int? H12
    {
        get => (int?)GetValue(H12Property);
        set => SetValue(H12Property, value);
    }

    public int? H13
    {
        get => (int?)GetValue(H13Property);
        set => SetValue(H13Property, value);
    }

    public int? H14
    {
        get => (int?)GetValue(H14Property);
        set => SetValue(H14Property, value);
    }

    public int? H15k
    {
        get => (int?)GetValue(H15kProperty);
        set => SetValue(H15kProperty, value);
    }

    public int? H15
    {
        get => (int?)GetValue(H15Property);
        set => SetValue(H15Property, value);
    }

    public int? H16
    {
        get => (int?)GetValue(H16Property);
        set => SetValue(H16Property, value);
    }

    public int? H17
    {
        get => (int?)GetValue(H17Property);
        set => SetValue(H17Property, value);
    }

    public bool MedLpEnabled
    {
        get => (bool)GetValue(MedLpEnabledProperty);
        set => SetValue(MedLpEnabledProperty, value);
    }

    public string Code
    {
        get => (string)GetValue(CodeProperty);
        set => SetValue(CodeProperty, value);
    }

    /// <summary>
    /// Adds one to the counter found by reflection as "H" + lp + "Property", starting at 1 when it
    /// is null, or sets H02/H03 to true. lp must be a suffix with a matching field, such as "07" or
    /// "15k"; null or empty does nothing. Each SetValue fires OnValueChanged, so Code is rebuilt
    /// after the call.
    /// </summary>
    public void AddLP(string lp)
    {
        string s = lp;
        if (!string.IsNullOrEmpty(s))
        {
            // GetValue(null) reads the field without an instance because the field is static.
            var dp = (DependencyProperty)GetType().GetField("H" + s + "Property").GetValue(null);
            if (dp == H02Property || dp == H03Property)
            {
                // Setting H02 or H03 to true clears the other one through ValueChanged.
                SetValue(dp, true);
            }
            else
            {
                int? value = (int?)GetValue(dp);
                if (value != null)
                {
                    // Example: H07 at 2 becomes 3; the new value still passes through CoerceValue.
                    SetValue(dp, value + 1);
                }
                else
                {
                    SetValue(dp, 1);
                }
            }
        }
    }

    private static void OnCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is Leistungsvereinbarungen leistungsvereinbarungen)
            leistungsvereinbarungen.CodeChanged();
    }

    /// <summary>
    /// Keeps any int that is zero or more and turns everything else into null, e.g. -3 becomes null
    /// while 0 and 5 pass through. Because it runs on every write, a bound source can't leave a
    /// negative count in the control.
    /// </summary>
    private static object? CoerceValue(DependencyObject d, object? value)
    {
        object? coerced = null;
        if (value is int iv && iv >= 0)
            coerced = value;
        return coerced;
    }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is Leistungsvereinbarungen leistungsvereinbarungen)
            leistungsvereinbarungen.ValueChanged(args.Property);
    }

    /// <summary>
    /// With _meChangesValue raised, H03 is cleared when H02 changed while H03 was set, and vice
    /// versa, so setting one clears the other; the nested callback from that clearing stops at the
    /// guard. After the flag is lowered, the parameterless overload rebuilds Code.
    /// </summary>
    private void ValueChanged(DependencyProperty dpChanged)
    {
        if (_meChangesValue) return;
        _meChangesValue = true;
        if (dpChanged == H02Property && H03)
            H03 = false;
        if (dpChanged == H03Property && H02)
            H02 = false;
        _meChangesValue = false;
        ValueChanged();
    }

    /// <summary>
    /// Builds a fresh HKPLogic with the current MedLpEnabled, lets it derive the code from this
    /// control, and writes it with _meChangesCode raised so OnCodeChanged doesn't feed it straight
    /// back.
    /// </summary>
    private void ValueChanged()
    {
        // Returns while CodeChanged is applying a code, so the property writes it makes don't each
        // overwrite Code midway.
        if (_meChangesValue) return;
        
        var logic = new HKPLogic(this.MedLpEnabled);
        string code = logic.GetCode(this);
        _meChangesCode = true;
        Code = code;
        _meChangesCode = false;
    }

    /// <summary>
    /// Ignores Code writes made by ValueChanged. Otherwise HKPLogic applies the string to the
    /// properties with _meChangesValue raised, so their callbacks don't rebuild Code, and Code
    /// keeps the text that was set.
    /// </summary>
    private void CodeChanged()
    {
        if (_meChangesCode) return;
        _meChangesValue = true;
        var logic = new HKPLogic(this.MedLpEnabled);
        logic.ApplyCode(this, Code);
        _meChangesValue = false;
        
    }
}
/// <summary>
/// Shows an int as five times its value in parentheses, e.g. 3 gives "(15)"; null or any non-int
/// gives an empty string. ConvertBack throws, so the converter suits only one-way bindings.
/// </summary>
public class Lp2InfoConverter : IValueConverter
{

    public object Convert( object value, System.Type targetType, 
                           object parameter, System.Globalization.CultureInfo culture )
    {
        if( value is int lp )
        {
            return $"({lp * 5})";
        }

        return string.Empty;
    }

    public object ConvertBack( object value, System.Type targetType, 
                               object parameter, System.Globalization.CultureInfo culture )
    {
        throw new System.NotImplementedException( );
    }
}
