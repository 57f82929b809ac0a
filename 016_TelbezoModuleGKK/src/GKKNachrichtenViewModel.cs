/*
 * Backs a view that lists messages starting at From, split into new and old, with actions per
 * message: open in the browser, download to a chosen file, mark done, and trigger a server-side
 * fetch. Opening and downloading first query a download token and build a URL against the
 * session's API address. Inbox messages are then marked read after use. Marking done and
 * triggering the fetch reload both lists through Fill, which also announces the change to
 * ShowEmptyMessage.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.GKK;
using Telbezo.Infrastructure;

namespace Telbezo.Module.GKK;

public class GKKNachrichtenViewModel : INotifyPropertyChanged
{
    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly IAuthenticationContext _authenticationContext;
    private DateTime _from;
    private GkkNachricht[] _newFiles;
    private GkkNachricht[] _oldFiles;
    private bool _canInvokeGnvClient = true;

    public GKKNachrichtenViewModel(ICmdQryEngine cmdQryEngine,
        IAuthenticationContext authenticationContext)
    {
        _cmdQryEngine = cmdQryEngine;
        _authenticationContext = authenticationContext;

        From = DateTime.Today.AddDays(-14);
        // Not awaited, so the constructor returns before the lists arrive; until then both are
        // null and ShowEmptyMessage is false.
        Fill();
    }

    public DateTime From
    {
        get => _from;
        // Setting From does not reload; the new date takes effect on the next Fill.
        set
        {
            _from = value;
            OnPropertyChanged();
        }
    }

    public GkkNachricht[] NewFiles
    {
        get => _newFiles;
        private set
        {
            _newFiles = value;
            OnPropertyChanged();
        }
    }

    public GkkNachricht[] OldFiles
    {
        get => _oldFiles;
        private set
        {
            _oldFiles = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// True only when both lists are loaded and empty. Because it is computed, Fill raises its
    /// change notification explicitly.
    /// </summary>
    public bool ShowEmptyMessage => NewFiles is { Length: 0 } && OldFiles is { Length: 0 };

    private async Task Fill()
    {
        var q = new GetGkkNachrichtenQuery { From = From.ToLocalDateEx() };
        var res = await _cmdQryEngine.QueryOneEx(q);

        NewFiles = res.NewFiles.ToArray();
        OldFiles = res.OldFiles.ToArray();

        OnPropertyChanged(nameof(ShowEmptyMessage));
    }

    public bool CanInvokeGnvClient
    {
        get => _canInvokeGnvClient;
        set
        {
            // Raises a notification only on a real change.
            if (_canInvokeGnvClient != value)
            {
                _canInvokeGnvClient = value;
                OnPropertyChanged();
            }
        }
    }

    public async Task InvokeGnvClient()
    {
        CanInvokeGnvClient = false;

        try
        {
            await _cmdQryEngine.ExecuteAsync(new InvokeGnvClientCommand());

            await Fill();

            await Task.Delay(1000); // disable button for 1 seconds because file has to be processed server side and may take a time
        }
        finally
        {
            // Re-enables the action even when the command or the reload throws.
            CanInvokeGnvClient = true;
        }
    }

    public async Task ShowNote(GkkNachricht note)
    {
        var (url, setRead) = await GetDownloadUrl(note);

        if (!string.IsNullOrEmpty(url))
        {
            ProcessHelper.OpenBrowser(url);
            // Marked read only after the browser has been opened, and only for inbox messages.
            if (setRead) await _cmdQryEngine.ExecuteAsync(new SetGkkNachrichtReadCommand { Note = note });
        }
    }

    public async Task SetNoteDone(GkkNachricht note)
    {
        if ((await _cmdQryEngine.ExecuteAsync(new SetGkkNachrichtDoneCommand { Note = note })).IsSuccess)
        {
            var ctx = await _authenticationContext.GetPrincipal();
            // Stamps the passed-in object locally with the current time and user, then reloads the
            // lists.
            note.DoneAt = DateTime.Now.ToLocalDateEx();
            note.DoneBy = ctx.Identity.Name;
            await Fill();
        }
    }

    public async Task DownloadNote(GkkNachricht note)
    {
        var (url, setRead) = await GetDownloadUrl(note);

        if (string.IsNullOrEmpty(url)) return;

        // The chosen path is created or overwritten with the download.
        var dialog = new CommonOpenFileDialog
        {
            IsFolderPicker = false,
            DefaultFileName = note.Name,
            Multiselect = false
        };

        if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
        {
            using var client = new HttpClient();

            try
            {
                var response = await client.GetAsync(url);

                // Any status other than 200 leaves the file unwritten without notice.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var path = dialog.FileName;

                    await using var fs = File.Create(path);
                    await response.Content.CopyToAsync(fs);
                    // Closed before Explorer starts, so the file is fully written when it is
                    // selected.
                    fs.Close();

                    Process.Start("explorer.exe", "/select, " + path);

                    if (setRead) await _cmdQryEngine.ExecuteAsync(new SetGkkNachrichtReadCommand { Note = note });
                }
            }
            catch (Exception ex)
            {
                // Network, file and command errors are logged, not rethrown.
                this.Log().Error(nameof(DownloadNote), ex);
            }
        }
    }

    /// <summary>
    /// Returns (null, false) when no token comes back. Otherwise the URL is the API address
    /// followed by "oegk/" and the token, and the flag is the result's IsInbox.
    /// </summary>
    private async Task<(string, bool)> GetDownloadUrl(GkkNachricht note)
    {
        var q = new GetGkkNachrichtQuery { Name = note.Name, Path = note.Path };
        var r = await _cmdQryEngine.QueryOneEx(q);

        if (string.IsNullOrEmpty(r?.DownloadToken)) return (null, default);

        var ctx = await _authenticationContext.GetPrincipal();
        var url = $"{ctx.GetApi2Address()}oegk/{r.DownloadToken}";

        return (url, r.IsInbox);
    }


    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
