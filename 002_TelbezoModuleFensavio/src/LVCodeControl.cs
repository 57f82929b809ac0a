/*
 * A templated control that turns a code string into per-key point totals and compares them with a
 * span value. Setting Code resets the per-key dictionary and analyses the cleaned code. It then
 * splits the sum into LP1, the keys listed in LVCodeAnalyser.LP1Keys, and LP2, all other keys,
 * recomputes Diff, and collapses the control when Code is empty. Setting Span only recomputes Diff
 * from the existing totals. LP1, LP2 and Diff are read-only dependency properties that only the
 * control can write, through their private keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telbezo.Data.LVCode.HKP;

namespace Telbezo.Module.Fensavio
{
	public class LVCodeControl : Control
	{
		private static readonly DependencyPropertyKey LP1PropertyKey = DependencyProperty.RegisterReadOnly("LP1", typeof(int?), typeof(LVCodeControl), new PropertyMetadata(null));

		public static readonly DependencyProperty LP1Property = LP1PropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey LP2PropertyKey = DependencyProperty.RegisterReadOnly("LP2", typeof(int?), typeof(LVCodeControl), new PropertyMetadata(null));

		public static readonly DependencyProperty LP2Property = LP2PropertyKey.DependencyProperty;

		public static readonly DependencyProperty CodeProperty = DependencyProperty.Register("Code", typeof(string), typeof(LVCodeControl), new PropertyMetadata(null, OnCodeChanged));

		public static readonly DependencyProperty SpanProperty = DependencyProperty.Register("Span", typeof(int?), typeof(LVCodeControl), new PropertyMetadata(null, OnSpanChanged));

		/// <summary>
		/// Diff starts at 0, unlike LP1 and LP2, which start at null.
		/// </summary>
		private static readonly DependencyPropertyKey DiffPropertyKey = DependencyProperty.RegisterReadOnly("Diff", typeof(int?), typeof(LVCodeControl), new PropertyMetadata(0));

		public static readonly DependencyProperty DiffProperty = DiffPropertyKey.DependencyProperty;

		private LVCodeCleaner _cleaner;

		private LVCodeAnalyser _code2LP;

		/// <summary>
		/// This is the state that SetSpans fills and SetDiff reads. It is seeded with every
		/// HKPLogic code at zero, and SetSpans resets values instead of removing keys, so seeded
		/// keys are never lost.
		/// </summary>
		private readonly Dictionary<string, int> _lp;

		public IDictionary<string, int> LP => _lp;

		public string Code
		{
			get
			{
				return (string)GetValue(CodeProperty);
			}
			set
			{
				SetValue(CodeProperty, value);
			}
		}

		public int? Span
		{
			get
			{
				return (int?)GetValue(SpanProperty);
			}
			set
			{
				SetValue(SpanProperty, value);
			}
		}

		public int? Diff
		{
			get
			{
				return (int?)GetValue(DiffProperty);
			}
			private set
			{
				SetValue(DiffPropertyKey, value);
			}
		}

		public int? LP1
		{
			get
			{
				return (int?)GetValue(LP1Property);
			}
			private set
			{
				SetValue(LP1PropertyKey, value);
			}
		}

		public int? LP2
		{
			get
			{
				return (int?)GetValue(LP2Property);
			}
			private set
			{
				SetValue(LP2PropertyKey, value);
			}
		}

		static LVCodeControl()
		{
			// Points the default style key at this type, so the theme's style for LVCodeControl
			// supplies the template.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(LVCodeControl), new FrameworkPropertyMetadata(typeof(LVCodeControl)));
		}

		public LVCodeControl()
		{
			base.IsTabStop = false;
			_lp = new Dictionary<string, int>();
			string[] codes = HKPLogic.Codes;
			foreach (string key in codes)
			{
				_lp.Add(key, 0);
			}
		}

		private static void OnSpanChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			(d as LVCodeControl).SetDiff();
		}

		private static void OnCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			LVCodeControl lVCodeControl = d as LVCodeControl;
			// Spans are rebuilt before Diff because SetDiff compares against the dictionary that
			// SetSpans fills.
			lVCodeControl.SetSpans();
			lVCodeControl.SetDiff();
			lVCodeControl.Visibility = (string.IsNullOrEmpty(lVCodeControl.Code) ? Visibility.Collapsed : Visibility.Visible);
		}

		private void SetDiff()
		{
			// A null Span is compared as 0.
			Diff = LVCodeAnalyser.CompareActionSpan(_lp, Span.GetValueOrDefault());
		}

		private void SetSpans()
		{
			// The keys are copied into a list first, so the dictionary is not written to while it
			// is being enumerated.
			foreach (string item in _lp.Where((KeyValuePair<string, int> x) => x.Value != 0).Select((KeyValuePair<string, int> x) => x.Key).ToList())
			{
				_lp[item] = 0;
			}
			if (!string.IsNullOrEmpty(Code))
			{
				// The analyser and the cleaner are created on the first non-empty code and then
				// reused.
				if (_code2LP == null)
				{
					_code2LP = new LVCodeAnalyser();
				}
				if (_cleaner == null)
				{
					_cleaner = new LVCodeCleaner(LV_LPList.Instance);
				}
				// Each returned pair adds its points to the key's total. Keys not seeded in the
				// constructor are added on first sight, and a key that appears more than once
				// accumulates.
				foreach (var (text, num) in _code2LP.GetLvAndLp(_cleaner.Clean(Code), DateTime.Now))
				{
					_lp.TryAdd(text, 0);
					_lp[text] += num;
				}
			}
			int total = _lp.Select((KeyValuePair<string, int> x) => x.Value).Sum();
			int lp1Total = _lp.Where((KeyValuePair<string, int> x) => LVCodeAnalyser.LP1Keys.Contains(x.Key)).Select((KeyValuePair<string, int> x) => x.Value)
				.Sum();
			// Example: 3 points on an LP1 key and 5 on another key give a total of 8, lp1Total 3
			// and lp2Total 5.
			int lp2Total = total - lp1Total;
			// Totals of zero or less become null, so nothing is shown instead of 0 or a negative
			// value.
			LP1 = ((lp1Total <= 0) ? new int?() : lp1Total);
			LP2 = ((lp2Total <= 0) ? new int?() : lp2Total);
		}
	}
}
