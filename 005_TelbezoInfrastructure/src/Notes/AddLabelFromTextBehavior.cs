/*
 * Watches a TextBox for "@word" tokens and merges them into the labels of a bound LabelsControl.
 * Each key press restarts a 750 ms timer, so the check runs only once typing pauses. The timer
 * fires on a pool thread and hands Check to the dispatcher captured at construction. Check pulls
 * tokens with GetLabels and drops those already present. When new labels may not be created, it
 * narrows the rest to known labels, then writes the merged array back.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;
using Telbezo.Infrastructure.Controls;

namespace Telbezo.Infrastructure.Notes
{
    public class AddLabelFromTextBehavior : Behavior<TextBox>
    {
        public static readonly DependencyProperty LabelsControlProperty =
            DependencyProperty.Register("LabelsControl", typeof(LabelsControl), typeof(AddLabelFromTextBehavior));

        private readonly Timer _timer;
        private readonly Dispatcher _dispacher;

        /// <summary>
        /// GetLabels reads only the "label" group, which holds the word characters after "@".
        /// </summary>
        private readonly Regex _pattern =
            new(@"(?=( |^|\r|\n))@(?<label>\w+)(?=( |,|$|\r|\n))", RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);

        public AddLabelFromTextBehavior()
        {
            _timer = new Timer { Interval = 750 };
            _timer.Elapsed += _timer_Elapsed;
            // Captured here so Check, which reads the TextBox and the control, runs on the thread
            // that created the behavior rather than on the timer's pool thread.
            _dispacher = Dispatcher.CurrentDispatcher;
        }

        public LabelsControl LabelsControl
        {
            get => (LabelsControl)GetValue(LabelsControlProperty);
            set => SetValue(LabelsControlProperty, value);
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping makes each countdown fire once; only the next key press or a focus loss
            // during a countdown starts another.
            _timer.Stop();
            _dispacher.Invoke(Check);
        }

        private void Check()
        {
            // Text may be null here; GetLabels returns an empty array for null or empty input.
            var text = AssociatedObject?.Text;
            if (LabelsControl == null)
            {
                return;
            }

            var labels = GetLabels(text);
            if (labels.Length == 0)
            {
                return;
            }

            // Except also removes repeats within the text. Example: Labels ["Work"] and text
            // "@work @Home @Home" give add ["Home"].
            var add = labels.Except(LabelsControl.Labels, StringComparer.OrdinalIgnoreCase).ToArray();
            if (!LabelsControl.CanAddLabels)
            {
                // Keeps only known labels and takes their spelling from AllLabels: with AllLabels
                // ["home", "urgent"], add ["Home"] becomes ["home"], and an unknown token is
                // dropped.
                add = LabelsControl.AllLabels.Where(x => add.Contains(x, StringComparer.CurrentCultureIgnoreCase)).ToArray();
            }

            if (!add.Any())
            {
                return;
            } 
            
            // Union keeps existing labels first and drops duplicates ignoring case; setting a new
            // array as the current value rather than mutating lets the control notice the change
            // and keeps its binding.
            var set = LabelsControl.Labels.Union(add, StringComparer.OrdinalIgnoreCase).ToArray();
            LabelsControl.SetCurrentValue(LabelsControl.LabelsProperty, set);
        }

        internal string[] GetLabels(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return Array.Empty<string>();
            }

            var matches = _pattern.Matches(input);
            if (matches.Count == 0)
            {
                return Array.Empty<string>();
            }

            // Returns labels in text order with duplicates kept; Check removes repeats and known
            // labels later.
            var labels = matches.Cast<Match>().Select(x => x.Groups["label"].Value)
                .Where(x => !String.IsNullOrEmpty(x))
                .ToArray();
            return labels;
        }

        protected override void OnAttached()
        {
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            AssociatedObject.LostKeyboardFocus += AssociatedObject_LostKeyboardFocus;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            AssociatedObject.LostKeyboardFocus -= AssociatedObject_LostKeyboardFocus;
            // Disables the timer so typing no longer leads to checks once the behavior is
            // detached.
            _timer.Enabled = false;
        }

        private void AssociatedObject_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only postpones a check that is already pending; losing focus alone never schedules
            // one.
            if (_timer.Enabled)
            {
                _timer.Stop();
                _timer.Start();
            }
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _timer.Stop();
            _timer.Start();
        }
    }
}
