/*
 * WPF window that hosts a dialog and keeps it centered on the application's main window. When the
 * template is applied it caps its size at the main window's, starts watching the ActiveItem's
 * Content to re-read the sizing mode, and waits for the first activation to create a one-shot 25
 * ms timer. Each render size change restarts that timer, so centering runs once, after resizing
 * has settled. Before the first activation _timer is null, and TriggerAutoCenter does nothing.
 */
using System;
using System.Timers;
using Timer = System.Timers.Timer;
using Telbezo.Common;

namespace Telbezo.Infrastructure.Dialog
{
    public partial class DialogHostView
    {
        private Timer _timer;

        public DialogHostView() => InitializeComponent();

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (System.Windows.Application.Current?.MainWindow != null)
            {
                MaxWidth = System.Windows.Application.Current.MainWindow.ActualWidth;
                MaxHeight = System.Windows.Application.Current.MainWindow.ActualHeight;
            }

            // Re-evaluates SizeToContent whenever the ActiveItem's Content property changes, so a
            // swapped-in view can request a different sizing mode.
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(ContentProperty, typeof(System.Windows.Controls.ContentControl))
                .AddValueChanged(ActiveItem, OnContentChanged);

            SetSizeToContent();

            Activated += TelbezoDialogHostView_FirstTimeActivated;
        }

        private void TelbezoDialogHostView_FirstTimeActivated(object sender, EventArgs e)
        {
            _timer = new Timer { Interval = 25, AutoReset = false };
            _timer.Elapsed += AutoCenter;

            Activated -= TelbezoDialogHostView_FirstTimeActivated;
        }

        private void SetSizeToContent()
        {
            System.Windows.SizeToContent? sizeToContent = null;
            if (ActiveItem.Content is System.Windows.DependencyObject content)
            {
                sizeToContent = DialogManagerHelper.GetSizeToContent(content);
            }
            // Content without the attached DialogManagerHelper value falls back to WidthAndHeight.
            SizeToContent = sizeToContent ?? System.Windows.SizeToContent.WidthAndHeight;
            if (SizeToContent == System.Windows.SizeToContent.Manual)
            {
                LayoutRoot.Margin = new System.Windows.Thickness(10);
            }
        }

        private void OnContentChanged(object sender, EventArgs e)
        {
            SetSizeToContent();
        }

        protected override void OnRenderSizeChanged(System.Windows.SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            TriggerAutoCenter();
        }

        private void TriggerAutoCenter()
        {
            // Stopping before starting restarts the 25 ms countdown, so rapid size changes
            // collapse into a single centering.
            _timer?.Stop();
            _timer?.Start();
        }

        private void AutoCenter(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so window properties are
            // set through the Dispatcher on the UI thread.
            Dispatcher.Invoke(() =>
                              {
                                  var mainWindow = System.Windows.Application.Current.MainWindow;
                                  var maximized = mainWindow.WindowState == System.Windows.WindowState.Maximized;
                                  // Example: main window Left 100, Width 1000, dialog ActualWidth
                                  // 400 gives x = 100 + 300 = 400; when maximized the origin is
                                  // taken as 0.
                                  var x = (maximized ? 0 : mainWindow.Left) + (mainWindow.Width - ActualWidth) / 2;
                                  var y = (maximized ? 0 : mainWindow.Top) + (mainWindow.Height - ActualHeight) / 2;
                                  this.Log().Debug($"autocenter to {x}, {y}");
                                  Left = x;
                                  Top = y;
                              });
        }
    }
}
