/*
 * A WPF control mirrors eight boolean flags, A1 to A8, plus a PlaceOfAction value onto a single
 * Code string, all bindable two-way. Any flag or place change rebuilds Code through
 * LVCodeAnalyser.ToCode2. An outside change to Code is parsed by LVCodeAnalyser.Parse back into
 * the flags and place, and Code is then rebuilt. Digit keys 1 to 8 toggle the matching flag, and
 * _meChangesCode and _meChangesValue keep each direction from re-entering the other while it
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telbezo.Data.LVCode.VALMETRA;

namespace Telbezo.Module.Fensavio.VALMETRA;

public class LeistungsvereinbarungenV1 : Control
{
    /// <summary>
    /// Suffixes looked up by reflection as "A" + code + "Property"; their order sets the order of
    /// codes handed to ToCode2, and each entry needs a matching field.
    /// </summary>
    public static readonly string[] Codes = ["1", "2", "3", "4", "5", "6", "7", "8"];

    public static readonly DependencyProperty A8Property = DependencyProperty.Register(
        nameof(A8), typeof(bool), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty A7Property = DependencyProperty.Register(
        nameof(A7), typeof(bool), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty A6Property = DependencyProperty.Register(
        nameof(A6), typeof(bool), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty A5Property = DependencyProperty.Register(
        nameof(A5), typeof(bool), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty A4Property = DependencyProperty.Register(
        nameof(A4), typeof(bool), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty A3Property = DependencyProperty.Register(
        nameof(A3), typeof(bool), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty A2Property = DependencyProperty.Register(
        nameof(A2), typeof(bool), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty A1Property = DependencyProperty.Register(
        nameof(A1), typeof(bool), typeof(LeistungsvereinbarungenV1),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    /// <summary>
    /// Shares OnValueChanged with the flags, so changing the place alone also rebuilds Code.
    /// </summary>
    public static readonly DependencyProperty PlaceOfActionProperty = DependencyProperty.Register(
        nameof(PlaceOfAction), typeof(PlaceOfAction), typeof(LeistungsvereinbarungenV1),
        new FrameworkPropertyMetadata(default(PlaceOfAction), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnValueChanged));

    public static readonly DependencyProperty CodeProperty = DependencyProperty.Register(
        nameof(Code), typeof(string), typeof(LeistungsvereinbarungenV1), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnCodeChanged));
    
    /// <summary>
    /// Raised while ValueChanged writes Code, so OnCodeChanged skips parsing it back.
    /// </summary>
    private bool _meChangesCode;
    /// <summary>
    /// Raised while CodeChanged writes the flags and place, so OnValueChanged doesn't rebuild Code
    /// for each single write.
    /// </summary>
    private bool _meChangesValue;

    static LeistungsvereinbarungenV1()
    {
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
            typeof(LeistungsvereinbarungenV1), new FrameworkPropertyMetadata(typeof(LeistungsvereinbarungenV1)));
    }

    public LeistungsvereinbarungenV1()
    {
        IsTabStop = false;
    }
    public bool A1
    {
        get => (bool)GetValue(A1Property);
        set => SetValue(A1Property, value);
    }

    public bool A2
    {
        get => (bool)GetValue(A2Property);
        set => SetValue(A2Property, value);
    }

    public bool A3
    {
        get => (bool)GetValue(A3Property);
        set => SetValue(A3Property, value);
    }

    public bool A4
    {
        get => (bool)GetValue(A4Property);
        set => SetValue(A4Property, value);
    }

    public bool A5
    {
        get => (bool)GetValue(A5Property);
        set => SetValue(A5Property, value);
    }

    public bool A6
    {
        get => (bool)GetValue(A6Property);
        set => SetValue(A6Property, value);
    }

    public bool A7
    {
        get => (bool)GetValue(A7Property);
        set => SetValue(A7Property, value);
    }

    public bool A8
    {
        get => (bool)GetValue(A8Property);
        set => SetValue(A8Property, value);
    }

    public string Code
    {
        get => (string)GetValue(CodeProperty);
        set => SetValue(CodeProperty, value);
    }

    public PlaceOfAction PlaceOfAction
    {
        get => (PlaceOfAction)GetValue(PlaceOfActionProperty);
        set => SetValue(PlaceOfActionProperty, value);
    }

    /// <summary>
    /// Top-row digit keys 1 to 8 toggle A1 to A8 and mark the event handled; numpad digits and all
    /// other keys fall through unchanged. Each toggle goes through OnValueChanged and rebuilds
    /// Code. KeyDown bubbles, so presses in a focused element inside the control reach this
    /// override even though the control isn't a Tab stop.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.D1:
                A1 = !A1;
                e.Handled = true;
                break;
            case Key.D2:
                A2 = !A2;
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
            case Key.D6:
                A6 = !A6;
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

        // Runs for every key, handled or not, so base processing still happens.
        base.OnKeyDown(e);
    }

    private static void OnCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is not LeistungsvereinbarungenV1 leistungsvereinbarungen)
            return;
        if (!leistungsvereinbarungen._meChangesCode)
            leistungsvereinbarungen.CodeChanged();
    }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
    {
        if (d is not LeistungsvereinbarungenV1 leistungsvereinbarungen)
            return;
        if (!leistungsvereinbarungen._meChangesValue)
            leistungsvereinbarungen.ValueChanged(args.Property);
    }

    /// <summary>
    /// Hands off to the parameterless overload, which rebuilds Code from all eight flags and
    /// PlaceOfAction whichever property changed.
    /// </summary>
    private void ValueChanged(DependencyProperty dpChanged)
    {
        _meChangesValue = true;
        _meChangesValue = false;
        ValueChanged();
    }

    /// <summary>
    /// Reads each flag in Codes order and collects the digit of every set one, e.g. A2 and A5 set
    /// gives ["2", "5"], then lets ToCode2 combine that list with PlaceOfAction. With no flag set,
    /// an empty list is passed.
    /// </summary>
    private void ValueChanged()
    {
        _meChangesValue = true;
        _meChangesValue = false;
        var values = new List<string>();
        foreach (string code in Codes)
        {
            var dp = (DependencyProperty)GetType().GetField("A" + code + "Property").GetValue(null);
            if ((bool)GetValue(dp))
            {
                values.Add(code);
            }
        }

        // Raised so the OnCodeChanged caused by this write doesn't parse the code back into the
        // flags.
        _meChangesCode = true;
        var analyser = new LVCodeAnalyser();
        Code = analyser.ToCode2(values, PlaceOfAction);
        _meChangesCode = false;
    }

    /// <summary>
    /// Parses Code into the selected digits and a place, then writes all nine properties with
    /// _meChangesValue raised so none of them starts a rebuild midway. Code is then rebuilt once
    /// from the final state, so it ends up in the form ToCode2 gives for the parsed selection,
    /// which need not match the text that was set. Parsed entries other than "1" to "8" have no
    /// flag and are dropped.
    /// </summary>
    private void CodeChanged()
    {
        var (selectedLvs, placeOfAction) = new LVCodeAnalyser().Parse(Code);
        _meChangesValue = true;
        A1 = selectedLvs.Contains("1");
        A2 = selectedLvs.Contains("2");
        A3 = selectedLvs.Contains("3");
        A4 = selectedLvs.Contains("4");
        A5 = selectedLvs.Contains("5");
        A6 = selectedLvs.Contains("6");
        A7 = selectedLvs.Contains("7");
        A8 = selectedLvs.Contains("8");
        PlaceOfAction = placeOfAction;
        _meChangesValue = false;
        ValueChanged();
    }
}
