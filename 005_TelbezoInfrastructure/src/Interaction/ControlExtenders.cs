/*
 * Attached properties that set IsMarked on an element when a pair of its values match. One pair
 * compares two strings ordinally while ignoring case; the other compares two integers. Changing
 * either member of a pair runs a callback that reads both members and overwrites IsMarked. If both
 * pairs are used on one element, the pair changed last decides the flag.
 */
using System;
using System.Windows;

namespace Telbezo.Infrastructure.Interaction
{
	public class ControlExtenders : DependencyObject
	{
		/// <summary>
		/// Output of the comparisons. A value written here directly is overwritten the next time a
		/// compared property changes.
		/// </summary>
		public static readonly DependencyProperty IsMarkedProperty = DependencyProperty.RegisterAttached("IsMarked", typeof(bool), typeof(ControlExtenders), new PropertyMetadata(default(bool)));

		/// <summary>
		/// Both string defaults are empty and no callback runs until a value changes, so an
		/// untouched element stays unmarked although the defaults are equal.
		/// </summary>
		public static readonly DependencyProperty MarkIfStringEqualsRefProperty = DependencyProperty.RegisterAttached(
			"MarkIfStringEqualsRef", typeof(string), typeof(ControlExtenders), new PropertyMetadata(string.Empty, OnMarkIfStringEqualsRefOrValueChanged));

		public static readonly DependencyProperty MarkIfStringEqualsValueProperty = DependencyProperty.RegisterAttached(
			"MarkIfStringEqualsValue", typeof(string), typeof(ControlExtenders), new PropertyMetadata(string.Empty, OnMarkIfStringEqualsRefOrValueChanged));

		/// <summary>
		/// The integer defaults 0 and -1 differ, so setting only Value to -1, or only Ref to 0, is
		/// enough to mark the element.
		/// </summary>
		public static readonly DependencyProperty MarkIfValueEqualsValueProperty = DependencyProperty.RegisterAttached(
			"MarkIfValueEqualsValue", typeof(int), typeof(ControlExtenders), new PropertyMetadata(0, OnMarkIfValueEqualsRefOrValueChanged));
		public static readonly DependencyProperty MarkIfValueEqualsRefProperty = DependencyProperty.RegisterAttached(
			"MarkIfValueEqualsRef", typeof(int), typeof(ControlExtenders), new PropertyMetadata(-1, OnMarkIfValueEqualsRefOrValueChanged));


		public static bool GetIsMarked(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsMarkedProperty);
		}

		public static void SetIsMarked(DependencyObject obj, bool value)
		{
			obj.SetValue(IsMarkedProperty, value);
		}

		public static string GetMarkIfStringEqualsRef(DependencyObject obj)
		{
			return (string)obj.GetValue(MarkIfStringEqualsRefProperty);
		}

		public static void SetMarkIfStringEqualsRef(DependencyObject obj, string value)
		{
			obj.SetValue(MarkIfStringEqualsRefProperty, value);
		}

		public static string GetMarkIfStringEqualsValue(DependencyObject obj)
		{
			return (string)obj.GetValue(MarkIfStringEqualsValueProperty);
		}

		public static void SetMarkIfStringEqualsValue(DependencyObject obj, string value)
		{
			obj.SetValue(MarkIfStringEqualsValueProperty, value);
		}

		public static int GetMarkIfValueEqualsValue(DependencyObject obj)
		{
			return (int)obj.GetValue(MarkIfValueEqualsValueProperty);
		}

		public static void SetMarkIfValueEqualsValue(DependencyObject obj, int value)
		{
			obj.SetValue(MarkIfValueEqualsValueProperty, value);
		}

		public static int GetMarkIfValueEqualsRef(DependencyObject obj)
		{
			return (int)obj.GetValue(MarkIfValueEqualsRefProperty);
		}

		public static void SetMarkIfValueEqualsRef(DependencyObject obj, int value)
		{
			obj.SetValue(MarkIfValueEqualsRefProperty, value);
		}

		private static void OnMarkIfValueEqualsRefOrValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			var refValue = (int)d.GetValue(MarkIfValueEqualsRefProperty);
			var markValue = (int)d.GetValue(MarkIfValueEqualsValueProperty);
			
			// For example, Ref 3 and Value 3 mark the element, while Ref 3 and Value 4 clear the
			// mark.
			bool isMarked = refValue == markValue;

			d.SetValue(IsMarkedProperty, isMarked);
		}

		private static void OnMarkIfStringEqualsRefOrValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			string refValue = (string)d.GetValue(MarkIfStringEqualsRefProperty);
			string markValue = (string)d.GetValue(MarkIfStringEqualsValueProperty);

			// Two nulls are equal and "abc" matches "ABC", but null does not match an empty
			// string.
			bool isMarked = string.Equals(refValue, markValue, StringComparison.OrdinalIgnoreCase);
			
			d.SetValue(IsMarkedProperty, isMarked);
		}
	}
}
