/*
 * Keeps eight boolean flags and a place-of-action value in two-way sync with one Code string on a
 * templated WPF control. Changing any flag or the place of action rebuilds Code: the set flags are
 * collected in the order of Codes and passed with PlaceOfAction to LVCodeAnalyser.ToCode2. Setting
 * Code from outside parses it back into flags and place, then rebuilds Code from them. Two guard
 * fields stop each direction from re-entering the other while it writes. Number keys on the
 * control toggle some of the flags.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Input;
using System.Collections.Generic;
using Telbezo.Data.LVCode.VALMETRA;
using System.Windows.Controls.Primitives;

namespace Telbezo.Module.Fensavio.VALMETRA
{
  public class LeistungsvereinbarungenV2 : Control
  {
    /// <summary>
    /// Suffixes of the flag properties, in the order their codes are passed to ToCode2. Each entry
    /// needs a matching public static field named A{entry}Property, which ValueChanged finds by
    /// reflection.
    /// </summary>
    public static readonly string[] Codes = new string[] { "1", "14", "15", "3", "4", "5", "7", "8" };

    /// <summary>
    /// The flags and PlaceOfAction all bind two-way by default and share OnValueChanged, so a
    /// change to any of them rebuilds Code.
    /// </summary>
    public static readonly DependencyProperty A8Property =
      DependencyProperty.Register("A8", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty A7Property =
      DependencyProperty.Register("A7", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty A5Property =
      DependencyProperty.Register("A5", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty A4Property =
      DependencyProperty.Register("A4", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty A3Property =
      DependencyProperty.Register("A3", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty A14Property =
      DependencyProperty.Register("A14", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty A15Property =
      DependencyProperty.Register("A15", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty A1Property =
      DependencyProperty.Register("A1", typeof(bool), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    public static readonly DependencyProperty PlaceOfActionProperty =
      DependencyProperty.Register("PlaceOfAction", typeof(PlaceOfAction), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(PlaceOfAction.Clinic, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

    /// <summary>
    /// Code has its own callback, so an outside write is parsed into the flags instead of
    /// triggering a rebuild.
    /// </summary>
    public static readonly DependencyProperty CodeProperty =
      DependencyProperty.Register("Code", typeof(string), typeof(LeistungsvereinbarungenV2),
       new FrameworkPropertyMetadata(default(string), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCodeChanged));

    /// <summary>
    /// Set while ValueChanged assigns Code, so OnCodeChanged ignores that write instead of parsing
    /// it back into the flags.
    /// </summary>
    private bool _meChangesCode;
    /// <summary>
    /// Set while CodeChanged assigns the flags and place, so those assignments do not each rebuild
    /// Code.
    /// </summary>
    private bool _meChangesValue;

    static LeistungsvereinbarungenV2()
    {
      // Makes the control use the default style keyed by its own type, which supplies its
      // template.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(LeistungsvereinbarungenV2), new FrameworkPropertyMetadata(typeof(LeistungsvereinbarungenV2)));
    }

    public LeistungsvereinbarungenV2()
    {
      // Keeps the control itself out of the tab order.
      IsTabStop = false;
    }

    public bool A1
    {
      get { return (bool)GetValue(A1Property); }
      set { SetValue(A1Property, value); }
    }

    public bool A14
    {
      get { return (bool)GetValue(A14Property); }
      set { SetValue(A14Property, value); }
    }

    public bool A15
    {
      get { return (bool)GetValue(A15Property); }
      set { SetValue(A15Property, value); }
    }

    public bool A3
    {
      get { return (bool)GetValue(A3Property); }
      set { SetValue(A3Property, value); }
    }

    public bool A4
    {
      get { return (bool)GetValue(A4Property); }
      set { SetValue(A4Property, value); }
    }

    public bool A5
    {
      get { return (bool)GetValue(A5Property); }
      set { SetValue(A5Property, value); }
    }

    public bool A7
    {
      get { return (bool)GetValue(A7Property); }
      set { SetValue(A7Property, value); }
    }

    public bool A8
    {
      get { return (bool)GetValue(A8Property); }
      set { SetValue(A8Property, value); }
    }


    public string Code
    {
      get { return (string)GetValue(CodeProperty); }
      set { SetValue(CodeProperty, value); }
    }

    public PlaceOfAction PlaceOfAction
    {
      get { return (PlaceOfAction)GetValue(PlaceOfActionProperty); }
      set { SetValue(PlaceOfActionProperty, value); }
    }

    /// <summary>
    /// D1, D3, D4, D5, D7 and D8 toggle the matching flag and mark the event handled. Each toggle
    /// goes through OnValueChanged and rebuilds Code. Other keys are left unhandled, and the base
    /// handler runs for every key.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Key.D1:
          A1 = !A1;
          e.Handled = true;
          break;

        case Key.D3:
          A3 = !A3;
          e.Handled = true;
          break;

        case Key.D4:
          A4 = !A4;
          e.Handled = true;
          break;

        case Key.D5:
          A5 = !A5;
          e.Handled = true;
          break;

        case Key.D7:
          A7 = !A7;
          e.Handled = true;
          break;

        case Key.D8:
          A8 = !A8;
          e.Handled = true;
          break;
      }
      base.OnKeyDown(e);
    }

    private static void OnCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      var obj = d as LeistungsvereinbarungenV2;
      if (!obj._meChangesCode)
      {
        obj.CodeChanged();
      }
    }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
      var obj = d as LeistungsvereinbarungenV2;
      if (!obj._meChangesValue)
      {
        obj.ValueChanged(args.Property);
      }
    }

    /// <summary>
    /// Entry point for flag and place changes. The changed property is not used, because Code is
    /// always rebuilt from every flag.
    /// </summary>
    private void ValueChanged(DependencyProperty dpChanged)
    {
      _meChangesValue = true;
      _meChangesValue = false;

      ValueChanged();
    }

    private void ValueChanged()
    {
      _meChangesValue = true;
      _meChangesValue = false;

      List<string> codes = new List<string>();

      foreach (var c in Codes)
      {
        // Looks up the static field A{c}Property by name; for c = "14" that is A14Property. If a
        // Codes entry has no such public static field, GetField returns null and the call throws.
        DependencyProperty dp = (DependencyProperty)GetType().GetField(string.Format("A{0}Property", c), BindingFlags.Static | BindingFlags.Public).GetValue(null);
        // Example: with A1 and A3 true and all others false, codes becomes ["1", "3"], in the
        // order of Codes.
        if ((bool)GetValue(dp))
        {
          codes.Add(c);
        }
      }

      // Raised around the assignment so the resulting OnCodeChanged does not parse Code again and
      // overwrite the flags.
      _meChangesCode = true;
      var analyser = new LVCodeAnalyser();
      Code = analyser.ToCode2(codes, PlaceOfAction);
      _meChangesCode = false;
    }

    private void CodeChanged()
    {
      // Parse returns the selected codes and the place of action as a tuple.
      var (c, p) = new LVCodeAnalyser().Parse(Code);
      _meChangesValue = true;

      A1 = c.Contains("1");
      A14 = c.Contains("14");
      A15 = c.Contains("15");
      A3 = c.Contains("3");
      A4 = c.Contains("4");
      A5 = c.Contains("5");
      A7 = c.Contains("7");
      A8 = c.Contains("8");
      // PlaceOfAction is set last, inside the same guard as the flags.
      PlaceOfAction = p;

      _meChangesValue = false;
      // With the guard cleared, Code is rebuilt once from the parsed flags and place. The stored
      // Code then takes the form ToCode2 produces for what Parse read. That write is itself
      // guarded, so it does not start another parse.
      ValueChanged();
    }
  }
}
