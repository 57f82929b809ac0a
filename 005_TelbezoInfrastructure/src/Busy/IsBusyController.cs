/*
 * Shows a progress window while busy handles are open. Start stores a numbered IsBusyDialog in a
 * concurrent dictionary and returns it. Disposing the handle removes the entry, and IsBusy is then
 * recomputed as "dictionary not empty". Each real change of IsBusy restarts a 100 ms timer, and
 * the timer's handler creates or closes the window on the UI thread.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using ProgressRing = MahApps.Metro.Controls.ProgressRing;
//--------------------------------------------------------------------------
namespace Telbezo.Infrastructure.Busy;
public class IsBusyController : NotifyPropertyChangedBase, IIsBusyController
{
    public IsBusyController()
    {
      // Window work is marshalled to the dispatcher of the constructing thread, so the controller
      // should be created on the UI thread.
      _dispatcher = Dispatcher.CurrentDispatcher;
      // This is a debounce interval. Start at 0 ms and dispose at 60 ms each restart the timer, so
      // it fires at 160 ms with IsBusy false and no window ever appears.
      _timer = new System.Timers.Timer(100);
      _timer.Elapsed += _timer_Elapsed;
    }
  private readonly ConcurrentDictionary<int, IsBusyDialog> _dialogs = new ConcurrentDictionary<int, IsBusyDialog>();
  private readonly Dispatcher _dispatcher;
  private readonly System.Timers.Timer _timer;
  private Window _window;
  private bool _isBusy;
  public bool IsBusy
  {
    get => _isBusy;
    private set
    {
      if (SetProperty(ref _isBusy, value, () => IsBusy))
      {
        _timer.Stop();
        _timer.Start();
      }
    }
  }
  /// <summary>
  /// Runs on the UI thread. Each Dispose calls OnDispose, which removes its entry while the
  /// ConcurrentDictionary is being enumerated; that type permits this.
  /// </summary>
  public void StopAll()
  {
    _dispatcher.Invoke(() =>
    {
      if (!_dialogs.IsEmpty)
      {
        _window?.Close();
        _window = null;
        foreach (var d in _dialogs)
        {
          d.Value.Dispose();
        }
      }
    });
  }
  public IIsBusyDialog Start([CallerMemberName]string title = null)
  {
    var d = new IsBusyDialog(OnDispose);
    _dialogs.TryAdd(d.Nr, d);
    if (!IsBusy)
    {
      EvalIsBusy();
    }
    return d;
  }

  private void EvalIsBusy()
  {
    IsBusy = !_dialogs.IsEmpty;
  }

  private void OnDispose(IsBusyDialog dialog)
  {
    _dialogs.TryRemove(dialog.Nr, out var _);
    EvalIsBusy();
  }
  private void _timer_Elapsed(object sender, ElapsedEventArgs e)
  {
    // The timer is one-shot: it is stopped at once, and only the next IsBusy change starts it
    // again.
    _timer.Stop();
    _dispatcher.Invoke(() =>
    {
      if (IsBusy)
      {
        if (_window == null)
        {
          // ReSharper disable once RedundantNameQualifier
          var grd = new System.Windows.Controls.Grid
          {
            Margin = new Thickness(20)
          };
          grd.Children.Add(new ProgressRing
          {
            Width = 100,
            Height = 100,
            IsActive = true
          });
          grd.Children.Add(new System.Windows.Controls.TextBlock
          {
            Text="Der Vorgang wurde gestartet.",
            FontSize = 20,
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center
          });
          _window = new MetroWindow
          {
            Title = "",
            ResizeMode = ResizeMode.NoResize, 
            WindowStyle = WindowStyle.None, 
            UseNoneWindowStyle = true,
            Topmost = true,                  
            WindowState = WindowState.Normal,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            Owner = System.Windows.Application.Current.MainWindow,
            SizeToContent = SizeToContent.WidthAndHeight,
            AllowsTransparency = true,
            Content = grd
          };
          _window.Show();
        }
      }
      else
      {
        _window?.Close();
        _window = null;
      }
    });
  }
}
