/*
 * A WPF control that keeps nine bool flags, M1 to M9, and a PlaceOfAction in step with a string
 * Code through MKKPLogic, in both directions. Changing a flag or PlaceOfAction runs ValueChanged,
 * which first stops M8 and M9 from both being set. It then has GetCode build a code from the
 * control and stores it in Code. Setting Code from outside runs CodeChanged, which has ApplyCode
 * set the values from it. The two bool guards, _meChangesCode and _meChangesValue, stop each
 * direction from re-triggering the other while it writes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telbezo.Data.LVCode.MKKP;
using IMKKPLeistungsvereinbarungen = Telbezo.Data.LVCode.MKKP.IMKKPLeistungsvereinbarungen;
using MKKPLogic = Telbezo.Data.LVCode.MKKP.MKKPLogic;

namespace Telbezo.Module.Fensavio.MKKP;

public class Leistungsvereinbarungen : Control, IMKKPLeistungsvereinbarungen {

	static Leistungsvereinbarungen() {
		
		// The flags and PlaceOfAction share the OnValueChanged callback, and Code alone uses
		// OnCodeChanged. The defaults are false, PlaceOfAction.PS and null.
		M9Property = DependencyProperty.Register("M9", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M8Property = DependencyProperty.Register("M8", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M7Property = DependencyProperty.Register("M7", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M6Property = DependencyProperty.Register("M6", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M5Property = DependencyProperty.Register("M5", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M4Property = DependencyProperty.Register("M4", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M3Property = DependencyProperty.Register("M3", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M2Property = DependencyProperty.Register("M2", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		M1Property = DependencyProperty.Register("M1", typeof (bool), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		PlaceOfActionProperty = DependencyProperty.Register("PlaceOfAction", typeof(PlaceOfAction), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(PlaceOfAction.PS, FrameworkPropertyMetadataOptions.AffectsRender, OnValueChanged));
		CodeProperty = DependencyProperty.Register("Code", typeof (string), typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnCodeChanged));

		// The control takes its template from a style keyed by this type, so it has no visuals
		// without that style.
		DefaultStyleKeyProperty.OverrideMetadata(typeof (Leistungsvereinbarungen), new FrameworkPropertyMetadata(typeof (Leistungsvereinbarungen)));
	}

	public Leistungsvereinbarungen() {
		// Keeps the control out of the Tab order. OnKeyDown still only sees keys while focus is on
		// the control or inside it.
		IsTabStop = false;
	}

	public bool M1 {
		get => (bool) GetValue( M1Property);
        set => SetValue( M1Property, value);
    }

	public bool M2 {
		get => (bool) GetValue(M2Property);
        set => SetValue(M2Property, value);
    }

	public bool M3 {
		get => (bool) GetValue( M3Property);
        set => SetValue( M3Property, value);
    }

	public bool M4 {
		get => (bool) GetValue(M4Property);
        set => SetValue(M4Property, value);
    }

	public bool M5 {
		get => (bool) GetValue( M5Property);
        set => SetValue( M5Property, value);
    }

	public bool M6 {
		get => (bool) GetValue(M6Property);
        set => SetValue(M6Property, value);
    }

	public bool M7 {
		get => (bool) GetValue( M7Property);
        set => SetValue( M7Property, value);
    }

	public bool M8 {
		get => (bool) GetValue(M8Property);
        set => SetValue(M8Property, value);
    }

	public bool M9 {
		get => (bool) GetValue(M9Property);
        set => SetValue(M9Property, value);
    }

	public string? Code {
		get => (string?) GetValue(CodeProperty);
        set => SetValue(CodeProperty, value);
    }

	public PlaceOfAction PlaceOfAction {
		get => (PlaceOfAction) GetValue(PlaceOfActionProperty);
        set => SetValue(PlaceOfActionProperty, value);
    }

	/// <summary>
	/// Main-row digit keys 1 to 9 toggle the matching flag and mark the key handled. Numeric-keypad
	/// keys are not matched. Each toggle goes through the flag's setter, so the M8/M9 rule runs and
	/// Code is rebuilt. Other keys stay unhandled.
	/// </summary>
	protected override void OnKeyDown(KeyEventArgs e) {
		switch (e.Key) {
			case Key.D1:
				M1 = !M1;
				e.Handled = true;
				break;
			case Key.D2:
				M2 = !M2;
				e.Handled = true;
				break;
			case Key.D3:
				M3 = !M3;
				e.Handled = true;
				break;
			case Key.D4:
				M4 = !M4;
				e.Handled = true;
				break;
			case Key.D5:
				M5 = !M5;
				e.Handled = true;
				break;
			case Key.D6:
				M6 = !M6;
				e.Handled = true;
				break;
			case Key.D7:
				M7 = !M7;
				e.Handled = true;
				break;
			case Key.D8:
				M8 = !M8;
				e.Handled = true;
				break;
			case Key.D9:
				M9 = !M9;
				e.Handled = true;
				break;
		}
		base.OnKeyDown(e);
	}

	private static void OnCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
		var control = (d as Leistungsvereinbarungen)!;
		// Skipped while ValueChanged writes Code itself, so a code built from the flags is not
		// parsed back into them.
		if (!control._meChangesCode) {
			control.CodeChanged();
		}
	}

	private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args) {
		var control = (d as Leistungsvereinbarungen)!;
		// Skipped while CodeChanged applies a code or the M8/M9 fix-up clears a flag, so those
		// writes do not rebuild the code halfway through.
		if (!control._meChangesValue) {
			control.ValueChanged(args.Property);
		}
	}
    
	private bool _meChangesCode;
	private bool _meChangesValue;

	public static readonly DependencyProperty M9Property;
	public static readonly DependencyProperty M8Property;
	public static readonly DependencyProperty M7Property;
	public static readonly DependencyProperty M6Property;
	public static readonly DependencyProperty M5Property;
	public static readonly DependencyProperty M4Property;
	public static readonly DependencyProperty M3Property;
	public static readonly DependencyProperty M2Property;
	public static readonly DependencyProperty M1Property;
    public static readonly DependencyProperty PlaceOfActionProperty;
    public static readonly DependencyProperty CodeProperty;

	private void ValueChanged(DependencyProperty dpChanged) {

		if (_meChangesValue) {
			return;
		}
		// The guard is held during the fix-up so that clearing the other flag does not re-enter
		// here. For example, with M8 true, setting M9 true clears M8 silently, and the code is
		// then built once with only M9 set.
		_meChangesValue = true;
		if (dpChanged.Name == "M9") {
			if (M9 && M8) {
				M8 = false;
			}
		} else if (dpChanged.Name == "M8") {
			if (M8 && M9) {
				M9 = false;
			}
		}
		
		_meChangesValue = false;
		// Called only after the guard is reset, because the overload below returns early while the
		// guard is raised.
		ValueChanged();
	}

	private  void ValueChanged() {
        
		if (_meChangesValue) {
			return;
		}
		// GetCode receives this control as IMKKPLeistungsvereinbarungen and a fresh MKKPLogic on
		// each call.
		string code = new MKKPLogic().GetCode(this);
		// While this guard is raised OnCodeChanged skips, so the new code is not applied back to
		// the flags.
		_meChangesCode = true;
        Code = code;
        _meChangesCode = false;
	}

	private void CodeChanged() {

		if (_meChangesCode) {
			return;
		}
		// While ApplyCode sets values, each change is ignored, so no code is built from a partly
		// applied state. Unlike the PDS control, the code is not rebuilt afterwards, so Code keeps
		// exactly the text that was set.
		_meChangesValue = true;
        new MKKPLogic().ApplyCode(this, Code);
		_meChangesValue = false;
	}
}
