/*
 * A WPF control that keeps five bool flags, A9 to A13, and a PlaceOfAction in step with a string
 * Code through LVCodeAnalyser. Any change to a flag or to PlaceOfAction collects the numbers of
 * the set flags and has ToCode2 build the code. Setting Code parses it, sets every flag and
 * PlaceOfAction, and then rebuilds Code from them. Two bool guards keep each direction from
 * re-entering the other while it writes.
 */
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data.LVCode.VALMETRA;

namespace Telbezo.Module.Fensavio.PDS;

public class Leistungsvereinbarungen : Control {

	static Leistungsvereinbarungen() {
		A9Property = DependencyProperty.Register("A9", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		A10Property = DependencyProperty.Register("A10", typeof(bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		A11Property = DependencyProperty.Register("A11", typeof(bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		A12Property = DependencyProperty.Register("A12", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		A13Property = DependencyProperty.Register("A13", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
        PlaceOfActionProperty = DependencyProperty.Register("PlaceOfAction", typeof(PlaceOfAction), typeof(Leistungsvereinbarungen), new FrameworkPropertyMetadata(PlaceOfAction.PS, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		CodeProperty = DependencyProperty.Register("Code", typeof (string), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnCodeChanged));
		// The control takes its template from a style keyed by this type.
		DefaultStyleKeyProperty.OverrideMetadata(typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(typeof (Leistungsvereinbarungen)));
	}

	public Leistungsvereinbarungen() {
		IsTabStop = false;
	}

	public bool A13 {
		get => (bool) GetValue(A13Property);
		set => SetValue(A13Property, value);
	}

	public bool A12 {
		get => (bool) GetValue(A12Property);
		set => SetValue(A12Property, value);
	}

	public bool A11 {
		get => (bool) GetValue(A11Property);
		set => SetValue(A11Property, value);
	}

	public bool A10 {
		get => (bool) GetValue(A10Property);
		set => SetValue(A10Property, value);
	}

	public bool A9 {
		get => (bool) GetValue(A9Property);
		set => SetValue(A9Property, value);
	}

	public string Code {
		get => (string) GetValue(CodeProperty);
		set => SetValue(CodeProperty, value);
	}

	public PlaceOfAction PlaceOfAction {
		get => (PlaceOfAction) GetValue(PlaceOfActionProperty);
		set => SetValue(PlaceOfActionProperty, value);
	}

	private static void OnCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
		var control = (d as Leistungsvereinbarungen)!;
		if (!control._meChangesCode) {
			control.CodeChanged();
		}
	}

	private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
		var control = (d as Leistungsvereinbarungen)!;
		if (!control._meChangesValue) {
			control.ValueChanged(args.Property);
		}
	}

	private bool _meChangesCode;
	private bool _meChangesValue;

	/// <summary>
	/// These suffixes are looked up by reflection as A{x}Property fields in ValueChanged and passed
	/// to ToCode2 in this order. A new flag needs an entry here and a public static field with the
	/// matching name, or the lookup throws.
	/// </summary>
	public static readonly string[] Codes = {
		"9",
		"10",
		"11",
		"12",
		"13",
	};

	public static readonly DependencyProperty A9Property;
	public static readonly DependencyProperty A10Property;
	public static readonly DependencyProperty A11Property;
	public static readonly DependencyProperty A12Property;
	public static readonly DependencyProperty A13Property;
    public static readonly DependencyProperty PlaceOfActionProperty;
    public static readonly DependencyProperty CodeProperty;

	private void ValueChanged(DependencyProperty dpChanged) {
		// The changed property is ignored, and every change rebuilds the code from all flags.
		ValueChanged();
	}

	private void ValueChanged() {
		// With A9 and A11 set, this yields the list "9", "11". PlaceOfAction is not in the list
		// and is passed to ToCode2 separately.
		var codes =(from x in Codes let dp = (DependencyProperty) GetType().GetField($"A{x}Property", BindingFlags.Public | BindingFlags.Static)!.GetValue(null)! where (bool) GetValue(dp) select x).ToList();
		var code = new LVCodeAnalyser().ToCode2(codes, PlaceOfAction);
		// Makes OnCodeChanged skip, so the code just built is not parsed back.
		_meChangesCode = true;
        Code = code;
		_meChangesCode = false;
	}

	private void CodeChanged() {
		// Parse returns the flag numbers found in the code and its place of action.
		var (codes, placeofaction) = new LVCodeAnalyser().Parse(Code);
		// Makes each setter below skip ValueChanged, so no code is built from half-applied flags.
		_meChangesValue = true;
		A13 = codes.Contains("13");
		A12 = codes.Contains("12");
		A11 = codes.Contains("11");
		A10 = codes.Contains("10");
		A9 = codes.Contains("9");
		PlaceOfAction = placeofaction;
		_meChangesValue = false;
		// Rebuilds Code from the applied values, so Code ends up as ToCode2's output for what
		// Parse read, which may differ from the text that was set. OnCodeChanged is skipped during
		// that write, which ends the cycle.
		ValueChanged();
	}
}
