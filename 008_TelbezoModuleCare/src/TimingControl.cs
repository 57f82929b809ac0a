/*
 * Picks a time period (TimingPeriodDef) on an hour scale. Timing, bound two-way, and the
 * LowerValue/UpperValue pair in hours mirror each other, and _meChangesTimingValue stops each
 * update from echoing back. StartHour and SpanHours produce the one-hour Timings slots. SetTiming
 * opens a popup over the slot holding the period's midpoint, and a background task closes it once
 * a five-second check finds the mouse off it. SetSpan and SetMinute change the current Timing's
 * length and start minute.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telbezo.Common.Interval;

namespace Telbezo.Module.Care
{
    public class TimingControl : Control
    {
        public static readonly DependencyProperty TimingProperty = DependencyProperty.Register(
            nameof(Timing),
            typeof(TimingPeriodDef),
            typeof(TimingControl),
            new FrameworkPropertyMetadata(
                TimingPeriodDef.Empty,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTimingChanged));

        /// <summary>
        /// Lower and upper values are hours on the same scale as SpanToStart.TotalHours; for
        /// example, 7.5 means 07:30.
        /// </summary>
        public static readonly DependencyProperty LowerValueProperty = DependencyProperty.Register(
            nameof(LowerValue),
            typeof(double),
            typeof(TimingControl),
            new FrameworkPropertyMetadata(
                0.0,
                OnLowerOrUpperValueChanged
            )
            );

        public static readonly DependencyProperty UpperValueProperty = DependencyProperty.Register(
            nameof(UpperValue),
            typeof(double),
            typeof(TimingControl),
            new FrameworkPropertyMetadata(
                0.0,
                OnLowerOrUpperValueChanged
                )
            );

        /// <summary>
        /// With the defaults 6 and 12, the slots run from 06 to 17.
        /// </summary>
        public static readonly DependencyProperty StartHourProperty = DependencyProperty.Register(
            nameof(StartHour),
            typeof(double),
            typeof(TimingControl),
            new FrameworkPropertyMetadata(6.0, OnStartOrSpanHoursChanged)
            );

        public static readonly DependencyProperty SpanHoursProperty = DependencyProperty.Register(
            nameof(SpanHours),
            typeof(double),
            typeof(TimingControl),
            new FrameworkPropertyMetadata(12.0, OnStartOrSpanHoursChanged)
            );

        public static readonly DependencyProperty TimingsProperty = DependencyProperty.Register(
            nameof(Timings),
            typeof(TimingPeriodDef[]),
            typeof(TimingControl),
            new PropertyMetadata(Array.Empty<TimingPeriodDef>())
            );

        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
    nameof(IsPopupOpen),
    typeof(bool),
    typeof(TimingControl),
    new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenChanged)
            );

        /// <summary>
        /// Template parts, which stay null until OnApplyTemplate finds them.
        /// </summary>
        private Popup _popup;
        private ItemsControl _itemsControl;
        /// <summary>
        /// Cancels the pending auto-close task. It is replaced on each SetTiming and cleared when
        /// the popup closes.
        /// </summary>
        private CancellationTokenSource _isPopupOpenCancellation;
        /// <summary>
        /// Set while Timing and the Lower/Upper pair are being synchronised, so each callback
        /// ignores the echo from the other.
        /// </summary>
        private bool _meChangesTimingValue;

        static TimingControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimingControl), new FrameworkPropertyMetadata(typeof(TimingControl)));
        }

        /// <summary>
        /// Property callbacks do not fire for default values, so the slot list and an initial
        /// Timing (start 0, length 0) are derived here.
        /// </summary>
        public TimingControl()
        {
            OnStartOrSpanHoursChanged();
            OnLowerOrUpperValueChanged();
        }

        public double SpanHours
        {
            get { return (double)GetValue(SpanHoursProperty); }
            set { SetValue(SpanHoursProperty, value); }
        }

        public double StartHour
        {
            get { return (double)GetValue(StartHourProperty); }
            set { SetValue(StartHourProperty, value); }
        }

        public double UpperValue
        {
            get { return (double)GetValue(UpperValueProperty); }
            set { SetValue(UpperValueProperty, value); }
        }

        public double LowerValue
        {
            get { return (double)GetValue(LowerValueProperty); }
            set { SetValue(LowerValueProperty, value); }
        }

        public TimingPeriodDef Timing
        {
            get { return (TimingPeriodDef)GetValue(TimingProperty); }
            set { SetValue(TimingProperty, value); }
        }

        public TimingPeriodDef[] Timings
        {
            get { return (TimingPeriodDef[])GetValue(TimingsProperty); }
            set { SetValue(TimingsProperty, value); }
        }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            _popup = Template.FindName("PART_Popup", this) as Popup;
            _itemsControl = Template.FindName("PART_Itemscontrol", this) as ItemsControl;
        }

        /// <summary>
        /// Keeps the start and replaces the length, then closes the popup. For example, SetSpan(30)
        /// gives a 30-minute period.
        /// </summary>
        public void SetSpan(int span)
        {
            Timing = TimingInfo.Default.GetTimingPeriodDef(Timing.SpanToStart, TimeSpan.FromMinutes(span));
            IsPopupOpen = false;
        }

        /// <summary>
        /// Only the hour of the current start is kept. For example, start 08:20 with 40 minutes and
        /// SetMinute(35) gives a new start of 08:35, 15 minutes later, so the length drops to 25
        /// and the end stays at 09:00. Moving the start earlier keeps the length and moves the end.
        /// Mouse capture is taken again so outside clicks are still detected.
        /// </summary>
        public void SetMinute(int minute)
        {
            var newStart = TimeSpan.FromMinutes(Timing.SpanToStart.Hours * 60 + minute);
            var newSpan = Timing.Span;

            if (newStart > Timing.SpanToStart)
            {
                newSpan = newSpan.Subtract(newStart.Subtract(Timing.SpanToStart));
            }

            Timing = TimingInfo.Default.GetTimingPeriodDef(newStart, newSpan);

            Mouse.Capture(this, CaptureMode.SubTree);
        }

        /// <summary>
        /// The popup is anchored to the hour slot containing the period's midpoint. For example,
        /// 08:00 lasting 90 minutes has its midpoint at 08:45 and lands on slot 08. If no slot
        /// contains the midpoint, the popup stays closed.
        /// </summary>
        public void SetTiming(TimingPeriodDef t)
        {
            IsPopupOpen = false;
            Timing = t;

            var middleTime = t.SpanToStart.Add(TimeSpan.FromMinutes(t.Span.TotalMinutes / 2.0));
            var nearestValidTiming = Timings.Where(x => x.SpanToStart <= middleTime && (x.SpanToStart + x.Span) >= middleTime).FirstOrDefault();

            if (nearestValidTiming != default)
            {
                var cp = (ContentPresenter)_itemsControl.ItemContainerGenerator.ContainerFromItem(nearestValidTiming);
                _popup.PlacementTarget = cp;
                _popup.HorizontalAlignment = HorizontalAlignment.Center;
                IsPopupOpen = true;

                // Cancelling the previous timer first means only the newest auto-close task can
                // close the popup.
                _isPopupOpenCancellation?.Cancel();
                _isPopupOpenCancellation = new CancellationTokenSource();
                PopupIsOpenTask(_isPopupOpenCancellation.Token);
            }
        }

        /// <summary>
        /// Enumerable.Range takes a start and a count. StartHour 6.5 and SpanHours 12 give s = 6
        /// and a count of ceil(12.5) = 13, so slots 06 to 18, each starting on the hour and lasting
        /// 59 minutes.
        /// </summary>
        private void OnStartOrSpanHoursChanged()
        {
            var s = (int)Math.Floor(StartHour);
            var e = (int)Math.Ceiling(StartHour - s + SpanHours);
            Timings = Enumerable.Range(s, e).Select(x => new TimingPeriodDef($"{x:D2}", string.Empty, TimeSpan.FromHours(x), TimeSpan.FromMinutes(59))).ToArray();
        }

        /// <summary>
        /// Subtree capture routes clicks outside the control to
        /// PreviewMouseDownOutsideCapturedElement, whose handler closes the popup. Closing releases
        /// capture and cancels the auto-close task.
        /// </summary>
        private void OnIsPopupOpenChanged()
        {
            if (IsPopupOpen)
            {
                Mouse.Capture(this, CaptureMode.SubTree);
                AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(HandleClickOutsideOfControl), false);
            }
            else
            {
                ReleaseMouseCapture();
                if (_isPopupOpenCancellation != null)
                {
                    _isPopupOpenCancellation.Cancel();
                    _isPopupOpenCancellation = null;
                }
            }
        }

        private void HandleClickOutsideOfControl(object sender, MouseButtonEventArgs e)
        {
            IsPopupOpen = false;
        }

        /// <summary>
        /// For example, a start of 07:30 lasting 90 minutes gives Lower 7.5 and Upper 9.0.
        /// </summary>
        private void OnTimingChanged()
        {
            if (!_meChangesTimingValue)
            {
                _meChangesTimingValue = true;
                LowerValue = Timing.SpanToStart.TotalHours;
                UpperValue = Timing.SpanToStart.TotalHours + Timing.Span.TotalHours;
                _meChangesTimingValue = false;
            }
        }

        /// <summary>
        /// Both ends snap to 5 minutes with Math.Round, which rounds halves to even. For example,
        /// Lower 7.5 and Upper 9 give a start of 07:30 and 90 minutes. Lower 8 and Upper 9 give 60
        /// minutes, and any whole-hour length loses one minute, here becoming 59, matching the
        /// 59-minute slots.
        /// </summary>
        private void OnLowerOrUpperValueChanged()
        {
            if (!_meChangesTimingValue)
            {
                _meChangesTimingValue = true;

                var span = TimeSpan.FromMinutes(Math.Round((UpperValue - LowerValue) * 60 / 5) * 5);

                if (span > TimeSpan.Zero && span.Minutes == 0)
                {
                    span = span.Add(TimeSpan.FromMinutes(-1));
                }

                Timing = TimingInfo.Default.GetTimingPeriodDef(TimeSpan.FromMinutes(Math.Round(LowerValue * 60 / 5) * 5), span);

                _meChangesTimingValue = false;
            }
        }

        /// <summary>
        /// Rechecks every five seconds and keeps waiting while the mouse is over the popup.
        /// Cancellation during the delay ends the task with a TaskCanceledException before the
        /// close. Otherwise the popup itself is closed on the dispatcher, unless the current token
        /// was cancelled in the meantime.
        /// </summary>
        private async Task PopupIsOpenTask(CancellationToken cancellationToken)
        {
            while (true)
            {
                await Task.Delay(5000, cancellationToken);

                if (!cancellationToken.IsCancellationRequested && _popup.IsMouseOver)
                {
                    continue;
                }
                break;
            }

            if (_isPopupOpenCancellation != null && !_isPopupOpenCancellation.IsCancellationRequested)
            {
                Dispatcher.Invoke(() => _popup.IsOpen = false);
            }
        }

        /// <summary>
        /// Static callbacks forward to the instance methods; the as cast ignores any other owner
        /// type.
        /// </summary>
        private static void OnStartOrSpanHoursChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var c = d as TimingControl;
            c?.OnStartOrSpanHoursChanged();
        }

        private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var c = d as TimingControl;
            c?.OnIsPopupOpenChanged();
        }

        private static void OnLowerOrUpperValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var c = d as TimingControl;
            c?.OnLowerOrUpperValueChanged();
        }

        private static void OnTimingChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var c = d as TimingControl;
            c?.OnTimingChanged();
        }
    }
}
