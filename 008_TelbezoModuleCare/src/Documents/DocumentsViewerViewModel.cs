/*
 * Lists the documents of a subject text and lets the user open or save each one.
 * LoadFromSubjectTextId queries the engine and fills the entry array that DocumentRefs exposes to
 * the view. PreviewCommand and DownloadCommand take a document Uid as their parameter. Preview
 * asks the engine for a link key and opens the resulting URL with the system handler. Download
 * fetches the document bytes and writes them to a file the user picks, then closes the hosting
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using Serilog;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;
using Telbezo.Data.Services;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.Images;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care.Documents;

public class DocumentsViewerViewModel : Caliburn.Micro.Screen
{
    /// <summary>
    /// Pairs a document id with its type, as read from one row of the find query.
    /// </summary>
    public class Entry
    {
        public Entry(Uid id, DocumentType type)
        {
            Id = id;
            Type = type;
        }

        public Uid Id { get; }

        public DocumentType Type { get; }
    }

    /// <summary>
    /// Null until LoadFromSubjectTextId completes; DocumentRefs returns an empty array until then.
    /// </summary>
    private Entry[] _entries;

    private readonly RelayCommand _previewCommand;

    private readonly RelayCommand _downloadCommand;

    private readonly Func<IXReportPdfViewer> _pdfViewerFactory;
    private readonly IAuthenticationContext _authenticationContext;

    public DocumentsViewerViewModel(
        ICmdQryEngine engine, 
        Func<IXReportPdfViewer> pdfViewerFactory, 
        IAuthenticationContext authenticationContext)
    {
        _pdfViewerFactory = pdfViewerFactory;
        _authenticationContext = authenticationContext;
        Engine = engine;
        // The parameter is cast with "as", so a command parameter that is not a Uid reaches the
        // handler as null.
        _previewCommand = new RelayCommand(
            id => Preview(id as Uid));
        _downloadCommand = new RelayCommand(
            id => Download(id as Uid));
    }

    public ICommand PreviewCommand => _previewCommand;

    public ICommand DownloadCommand => _downloadCommand;

    public ICmdQryEngine Engine { get; }

    /// <summary>
    /// Computed on every read, so each read builds new DocumentRef objects that carry only the id.
    /// </summary>
    public IEnumerable<DocumentRef> DocumentRefs => _entries?.Select(x => new DocumentRef
    {
        DocumentId = x.Id,
    }).ToArray() ?? Array.Empty<DocumentRef>();

    public async Task LoadFromSubjectTextId(Uid subjectTextId)
    {
        // IncludeReferenced asks for documents referenced by the subject text as well as its own
        // documents.
        FindDocumentQuery query = new FindDocumentQuery
        {
            SubjectTextId = subjectTextId,
            IncludeReferenced = true,
        };
        var idWithNumbers = await Engine.QueryEx(query);
        // Each row's numeric Value is cast directly to DocumentType, and the new array replaces
        // any previous entries.
        _entries = idWithNumbers
            .Select(x => new Entry(x.Id, (DocumentType)x.Value))
            .ToArray();
        // DocumentRefs is a computed property, so bindings only re-read it after this
        // notification.
        NotifyOfPropertyChange(() => DocumentRefs);
    }

    private async Task Preview(Uid id)
    {
        // A fresh GUID is used as the key, so each preview gets its own link.
        var cmd = new CreateMagicLinkForDocumentCommand()
        {
            Id = id,
            Key = $"{Guid.NewGuid()}"
        };
        // Awaited before the URL is built so that the key is registered before the browser
        // requests it.
        await Engine.ExecuteAsync(cmd);
        var principal = await _authenticationContext.GetPrincipal();
        // For example, endpoint E, tenant T and key K give the address E/api2/T/mldoc/K.
        var uri = $"{principal.Endpoint}/api2/{principal.Tenant}/mldoc/{cmd.Key}";
        // UseShellExecute lets the operating system open the address with its default handler
        // instead of treating it as an executable.
        Process.Start(new ProcessStartInfo
        {
            FileName = uri,
            UseShellExecute = true
        });

    }

    private async Task Preview_alt(Uid id)
    {
        if (_entries.Where(x => x.Id == id).Select(x => x.Type).First().IsImage())
        {
            GetDescriptionQuery query = new GetDescriptionQuery()
            {
                DocumentId = id,
            };
            GetDescriptionResult result = await Engine.QueryOneEx(query);
            SvgControlForDocumentRefWindow window = new SvgControlForDocumentRefWindow();
            window.DocumentRef = new DocumentRef
            {
                DocumentId = id,
                ImageDescription = result.ImageDescription
            };
            window.Engine = Engine;
            window.Owner = Application.Current.MainWindow;
            window.ShowDialog();
            DialogHostViewModel dialogHost = DialogHostViewModel.GetCurrent(this);
            dialogHost?.TryClose(Infrastructure.Dialog.DialogResult.Cancel);
        }
        else
        {
            var viewer = _pdfViewerFactory?.Invoke();
            if (viewer != null)
            {
                GetDocumentQuery query = new GetDocumentQuery
                {
                    Id = id,
                };
                GetDocumentResult result = await Engine.QueryOneEx(query);
                if (result != null && result.Document.Length > 0)
                {
                    await viewer.LoadHtml(result.Document.ToByteArray());
                }
            }
            DialogHostViewModel dialogHost = DialogHostViewModel.GetCurrent(this);
            dialogHost?.TryClose(Infrastructure.Dialog.DialogResult.Cancel);
        }
    }

    /// <summary>
    /// Fetches the document and, if it has content, offers it for saving under the name the query
    /// returned.
    /// </summary>
    private async Task Download(Uid id)
    {
        GetDocumentQuery query = new GetDocumentQuery
        {
            Id = id,
        };
        GetDocumentResult result = await Engine.QueryOneEx(query);
        // If the result is null, "?." yields null and the comparison is false, so a missing result
        // and an empty document both go to the warning branch.
        if (result?.Document.Length > 0)
        {
            var sfd = new SaveFileDialog
            {
                FileName = result.Name
            };
            // ShowDialog returns a nullable bool; comparing with true treats both cancel and null
            // as "do not save".
            if (true == sfd.ShowDialog())
            {
                File.WriteAllBytes(sfd.FileName, result.Document.ToByteArray());
            }
        }
        else
        {
            Log.Warning("GetDocumentQuery failed: {id}", id.ToGuidString());
        }
        // Closes the hosting dialog with Cancel on every path, whether the file was saved, the
        // user cancelled or the query returned nothing.
        DialogHostViewModel dialogHost = DialogHostViewModel.GetCurrent(this);
        dialogHost?.TryClose(Infrastructure.Dialog.DialogResult.Cancel);
    }
}
