/*
 * Provides a WPF control that lists the images stored for one subject and lets the user pick one,
 * upload a new one or delete an uploaded one. A refresh clears the entries and reloads them when
 * the control is loaded and visible, or when SubjectId, Engine or one of the Include flags
 * changes. The document IDs come from a FindDocumentQuery, and each image's details are then
 * fetched concurrently with GetImageQuery. The two commands act on a Uid parameter. Picking an
 * entry removes it from Entries and passes its id on through ImageSelectedCommand. The IsBusy flag
 * disables both commands while an upload or a detail load runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;

namespace Telbezo.Infrastructure.Images;

/// <summary>
/// The visual look comes from the default style keyed to this type, registered in the static
/// constructor; the control itself only manages Entries, the commands and the loading flow.
/// </summary>
public class ImageSelector : ContentControl
{
    #region DependencyProperties

    /// <summary>
    /// Changing SubjectId on a loaded control triggers RefreshEntries; an empty or missing id makes
    /// SetEntries return before querying.
    /// </summary>
    public static readonly DependencyProperty SubjectIdProperty =
        DependencyProperty.Register("SubjectId", typeof(Uid), typeof(ImageSelector),
            new PropertyMetadata(OnSubjectIdChanged));

    public static readonly DependencyProperty EngineProperty =
        DependencyProperty.Register("Engine", typeof(ICmdQryEngine), typeof(ImageSelector),
            new PropertyMetadata(OnEngineChanged));
    

    /// <summary>
    /// Read-only to outside code, so templates can bind to the list but only this class can replace
    /// it.
    /// </summary>
    private static readonly DependencyPropertyKey EntriesPropertyKey =
        DependencyProperty.RegisterReadOnly("Entries", typeof(ObservableCollection<ImageGalleryEntry>),
            typeof(ImageSelector), new PropertyMetadata(null));

    public static readonly DependencyProperty EntriesProperty = EntriesPropertyKey.DependencyProperty;

    public static readonly DependencyProperty SizeProperty =
        DependencyProperty.Register("Size", typeof(Double), typeof(ImageSelector), new PropertyMetadata(100.0));

    /// <summary>
    /// The outward callback. It gets the id of the picked image, or null when the user picks the
    /// entry whose Id is null.
    /// </summary>
    public static readonly DependencyProperty ImageSelectedCommandProperty =
        DependencyProperty.Register("ImageSelectedCommand", typeof(ICommand), typeof(ImageSelector),
            new PropertyMetadata(null));
    
    /// <summary>
    /// Internal command that templates bind entry clicks to; its parameter is the entry's Uid.
    /// </summary>
    private static readonly DependencyPropertyKey MyImageSelectedCommandPropertyKey =
        DependencyProperty.RegisterReadOnly("MyImageSelectedCommand", typeof(ICommand), typeof(ImageSelector),
            new PropertyMetadata(null));

    public static readonly DependencyProperty MyImageSelectedCommandProperty = MyImageSelectedCommandPropertyKey.DependencyProperty;

    private static readonly DependencyPropertyKey MyImageDeleteCommandPropertyKey =
        DependencyProperty.RegisterReadOnly("MyImageDeleteCommand", typeof(ICommand), typeof(ImageSelector),
            new PropertyMetadata(null));

    public static readonly DependencyProperty MyImageDeleteCommandProperty = MyImageDeleteCommandPropertyKey.DependencyProperty;

    /// <summary>
    /// The change callback re-raises CanExecuteChanged on both internal commands, so bound buttons
    /// are disabled while busy.
    /// </summary>
    private static readonly DependencyPropertyKey IsBusyPropertyKey =
        DependencyProperty.RegisterReadOnly("IsBusy", typeof(Boolean), typeof(ImageSelector),
            new PropertyMetadata(false, OnIsBusyChanged));

    public static readonly DependencyProperty IsBusyProperty = IsBusyPropertyKey.DependencyProperty;

    /// <summary>
    /// The three Include flags bind two-way by default, and each change reloads a loaded control.
    /// </summary>
    public static readonly DependencyProperty IncludeReferencedProperty =
        DependencyProperty.Register("IncludeReferenced", typeof(Boolean), typeof(ImageSelector),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIncludeReferencedChanged));

    public static readonly DependencyProperty IncludeDeletedProperty =
        DependencyProperty.Register("IncludeDeleted", typeof(Boolean), typeof(ImageSelector),
            new FrameworkPropertyMetadata(false,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIncludeDeletedChanged));

    /// <summary>
    /// Defaults to true. When set, SetEntries also forces IncludeReferenced on and restricts the
    /// query to documents from yesterday onward.
    /// </summary>
    public static readonly DependencyProperty IncludeNewProperty =
        DependencyProperty.Register("IncludeNew", typeof(Boolean), typeof(ImageSelector),
            new FrameworkPropertyMetadata(true,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIncludeNewChanged));

    public static readonly DependencyProperty AllowPdfProperty = DependencyProperty.Register("AllowPdf",
        typeof(Boolean), typeof(ImageSelector), new PropertyMetadata(false));

    /// <summary>
    /// Set to false by the first SetEntries run that gets past its guards. Only that run may open
    /// the file picker automatically when no real images were found.
    /// </summary>
    private bool _firstCall = true;

    #endregion

    static ImageSelector()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageSelector),
            new FrameworkPropertyMetadata(typeof(ImageSelector)));
    }

    public ImageSelector()
    {
        // Both commands evaluate their CanExecute against IsBusy, which is why OnIsBusyChanged
        // must notify them.
        MyImageSelectedCommand = new RelayCommand(OnImageSelected, CanSelectImage);
        MyImageDeleteCommand = new RelayCommand(OnImageDelete, CanDeleteImage);
        // Entries must exist before Loaded fires, because RefreshEntries clears it
        // unconditionally.
        Entries = new ObservableCollection<ImageGalleryEntry>();
        IsVisibleChanged += ImageSelector_IsVisibleChanged;
        Loaded += ImageSelector_Loaded;
    }

    #region Events
    
    private void ImageSelector_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing makes only the first Loaded event load entries; later reloads come from
        // visibility or property changes.
        Loaded -= ImageSelector_Loaded;
        RefreshEntries();
    }

    #endregion

    #region AttachedDependencyProperties

    #endregion

    #region DependencyProperties

    public ICommand ImageSelectedCommand
    {
        get { return (ICommand)GetValue(ImageSelectedCommandProperty); }
        set { SetValue(ImageSelectedCommandProperty, value); }
    }

    public ICommand MyImageSelectedCommand
    {
        get { return (ICommand)GetValue(MyImageSelectedCommandProperty); }
        private set { SetValue(MyImageSelectedCommandPropertyKey, value); }
    }

    public ICommand MyImageDeleteCommand
    {
        get { return (ICommand)GetValue(MyImageDeleteCommandProperty); }
        private set { SetValue(MyImageDeleteCommandPropertyKey, value); }
    }

    public double Size
    {
        get { return (double)GetValue(SizeProperty); }
        set { SetValue(SizeProperty, value); }
    }

    public ObservableCollection<ImageGalleryEntry> Entries
    {
        get { return (ObservableCollection<ImageGalleryEntry>)GetValue(EntriesProperty); }
        private set { SetValue(EntriesPropertyKey, value); }
    }

    /// <summary>
    /// The setter writes through the read-only key, so only code with access to the key can change
    /// the value despite the public accessor.
    /// </summary>
    public bool IsBusy
    {
        get { return (bool)GetValue(IsBusyProperty); }
        set { SetValue(IsBusyPropertyKey, value); }
    }

    public ICmdQryEngine Engine
    {
        get { return (ICmdQryEngine)GetValue(EngineProperty); }
        set { SetValue(EngineProperty, value); }
    }


    public Uid SubjectId
    {
        get { return (Uid)GetValue(SubjectIdProperty); }
        set { SetValue(SubjectIdProperty, value); }
    }

    public bool IncludeReferenced
    {
        get { return (bool)GetValue(IncludeReferencedProperty); }
        set { SetValue(IncludeReferencedProperty, value); }
    }


    public bool IncludeDeleted
    {
        get { return (bool)GetValue(IncludeDeletedProperty); }
        set { SetValue(IncludeDeletedProperty, value); }
    }

    public bool IncludeNew
    {
        get { return (bool)GetValue(IncludeNewProperty); }
        set { SetValue(IncludeNewProperty, value); }
    }

    public bool AllowPdf
    {
        get { return (bool)GetValue(AllowPdfProperty); }
        set { SetValue(AllowPdfProperty, value); }
    }

    #endregion

    #region Command Implementation

    private bool CanSelectImage(object parameter)
    {
        // The parameter is ignored; selection is blocked only while busy.
        return !IsBusy;
    }

    /// <summary>
    /// Dispatches on the parameter. Uid.Empty means the upload entry and starts a file upload. Any
    /// other Uid selects that image. A non-Uid parameter, such as the null Id of the cancel entry,
    /// forwards null to ImageSelectedCommand.
    /// </summary>
    private void OnImageSelected(object parameter)
    {
        if (parameter is Uid id1)
        {
            if (id1 == global::Telbezo.Data.Uid.Empty)
            {
                UploadNewImage();
            }
            else
            {
                SelectImage(id1);
            }

            return;
        }

        // Reached when the parameter is not a Uid, so the consumer receives null rather than an
        // id.
        ImageSelectedCommand?.Execute(null);
    }

    /// <summary>
    /// Deletion is allowed only when not busy and the matching entry has CanDelete set. Images
    /// loaded from the query get CanDelete from their IsDeleted flag, and newly uploaded entries
    /// get true.
    /// </summary>
    private bool CanDeleteImage(object parameter)
    {
        if (IsBusy)
        {
            return false;
        }

        if (parameter is Uid id)
        {
            // An unknown id, or entries whose Id is null, yield false through the null-coalescing
            // chain.
            return Entries.Where(x => x.Id?.Equals(id) ?? false).FirstOrDefault()?.CanDelete ?? false;
        }

        return false;
    }

    private void OnImageDelete(object parameter)
    {
        if (parameter is Uid id)
        {
            DeleteImage(id);
        }
    }
    #endregion
    #region Public Implementation

    private async Task DeleteImage(Uid id)
    {
        // Looks the entry up by id; if none matches, nothing is sent to the engine.
        var e = Entries.Where(x => x.Id?.Equals(id) ?? false).FirstOrDefault();
        if (e != null)
        {
            var cmd = new DeleteDocumentCommand()
            {
                Id = e.Id
            };
            // The entry is removed only after the delete command completes; if ExecuteAsync
            // throws, the entry stays in the list.
            await Engine.ExecuteAsync(cmd);
            Entries.Remove(e);
            
        }
    }

    private void SelectImage(Uid id)
    {
        // Selection is a no-op for ids not present in Entries.
        var e = Entries.Where(x => x.Id?.Equals(id) ?? false).FirstOrDefault();
        if (e != null)
        {
            // The picked entry leaves the list before the consumer is notified, so it no longer
            // appears as an option.
            Entries.Remove(e);
            ImageSelectedCommand?.Execute(id);
        }

    }

    /// <summary>
    /// Sets IsBusy for the whole flow: the user picks a file, the bytes are split into upload
    /// commands, and a placeholder entry shows progress while the chunks are sent in order. The new
    /// image is then selected. A cancelled or failed pick, or an empty file name, just clears
    /// IsBusy.
    /// </summary>
    private async Task UploadNewImage()
    {
        this.Log().Debug("UploadNewImage 1");
        IsBusy = true;
        var imagePicker = new ImagePicker();
        this.Log().Debug("UploadNewImage 2");
        MemoryStream stream;
        string fileName;
        IDocumentDescription description;
        // Any exception from the picker is treated as a cancel: busy is reset and no upload
        // happens.
        try
        {
            var x = await imagePicker.GetImage(AllowPdf);
            stream = x.Item1;
            fileName = x.Item2;
            description = x.Item3;
        }
        catch
        {
            IsBusy = false;
            return;
        }
        this.Log().Debug("UploadNewImage 3");
        // An empty file name means nothing was chosen, so the method only resets IsBusy.
        if (!String.IsNullOrEmpty(fileName))
        {
            var docId = global::Telbezo.Data.Uid.NewGuid();
            var uploader = new UploadDocumentChunkingStrategy();
            this.Log().Debug("UploadNewImage 4");
            // The new document id is generated on the client, so the placeholder entry and every
            // chunk command share it before the server knows the document.
            var meta = new UploadDocumentChunkingMetadata(docId, SubjectId, Path.GetFileName(fileName), description);
            // The whole stream is copied to an array and handed to Split with 32768, then the
            // stream is disposed, because only the commands are used afterward.
            var cmds = uploader.Split(meta, stream.ToArray(), 32768);
            stream.Dispose();
            this.Log().Debug("UploadNewImage 5");
            // The date comes from the picked file's description when it has one, converted to
            // local time; otherwise the current time is used.
            var e = new ImageGalleryEntry()
            {
                Id = docId,
                Date = description?.Date != null ? description.Date.ToDateTime().ToLocalTime() : DateTime.Now,
                CanDelete = true
            };
            // Inserts just before the last entry. Called after SetEntries has appended its two
            // special entries, this places the upload ahead of the final one.
            Entries.Insert(Entries.Count - 1, e);
            this.Log().Debug("UploadNewImage 6");
            int i = 0;
            try
            {
                foreach (var cmd in cmds)
                {
                    // Shows the share of chunks sent before the current one. With 4 commands the
                    // title reads 0 %, 25 %, 50 % and 75 %, and it is cleared after the loop.
                    e.Title = $"{100.0 * (i++) / cmds.Length:0} %";
                    await Engine.ExecuteAsync(cmd);
                }
            }
            catch
            {
                IsBusy = false;
                // A failed chunk resets IsBusy and rethrows, leaving the partial entry in the list
                // with its last progress title.
                throw;
            }
            this.Log().Debug("UploadNewImage 7");
            e.Title = "";
            // After a successful upload the new entry is removed and its id is reported through
            // ImageSelectedCommand, as if the user had clicked it.
            SelectImage(docId);
            this.Log().Debug("UploadNewImage 8");
        }

        IsBusy = false;
    }

    /// <summary>
    /// Reconciles Entries with the server while keeping existing entries in place. It returns early
    /// unless loaded, visible, with an engine and a subject.
    /// </summary>
    private async Task SetEntries()
    {
        if (!IsLoaded)
        {
            return;
        }
        if (Engine == null || SubjectId.IsNullOrEmpty())
        {
            return;
        }

        if (Visibility != Visibility.Visible)
        {
            return;
        }

        var qry = new FindDocumentQuery();
        qry.SubjectId = SubjectId;
        qry.IncludeReferenced = IncludeReferenced;
        qry.IncludeDeleted = IncludeDeleted;
        // IncludeNew overrides the IncludeReferenced property for this query only.
        if (IncludeNew)
        {
            qry.IncludeReferenced = true;
            qry.From = LocalDate.Today.AddDays(-1);
            
        }
        
        // The query searches only the document types listed by DocumentTypeHelper.
        qry.DocTypes.AddRange(DocumentTypeHelper.DocumentTypes);

        var result = await Engine.QueryAsync(qry);


        // Only the IDs are used here; details come later from a GetImageQuery per new id.
        var ids = qry.UnpackMany(result).Select(x => x.Id).ToList();

        //Es sollen Eintragsreihenfolge beibehalten werden deshalb nicht einfach entries.clear()
        foreach (var i in Entries.Where(x => !ids.Contains(x.Id)).ToArray())
        {
            Entries.Remove(i);
        }

        // Whatever remains in ids afterward is new to the list. Existing entries are not
        // re-queried.
        foreach (var i in Entries.Select(x => x.Id))
        {
            ids.Remove(i);
        }

        // New IDs first appear as placeholders without image data. IsBusy stays on until every
        // detail query has finished or failed.
        if (ids.Any())
        {
            IsBusy = true;
            foreach (var i in ids)
            {
                Entries.Add(new ImageGalleryEntry
                {
                    Id = i,
                    CanDelete = false
                });
            }

            // All GetImageQuery calls start at once, and results are applied in whatever order
            // they finish.
            var queryTasks = ids.Select(x => new GetImageQuery()
            {
                Id = x,
                SubjectId = SubjectId,
                Size = DocumentSize.S1024X768
            }).Select(x => Engine.QueryAsync(x)).ToList();
            // Each pass waits for at least one task, then handles and removes every completed
            // task. This keeps the loop going until the list is empty.
            while (queryTasks.Any())
            {
                await Task.WhenAny(queryTasks);
                foreach (var task in queryTasks.Where(x => x.IsCompleted).ToArray())
                {
                    queryTasks.Remove(task);
                    if (task.IsFaulted)
                    {
                        this.Log().Debug(task.Exception.ToString());
                        continue;
                    }
                    // A cancelled task, or one that returns null, is dropped without touching its
                    // placeholder entry.
                    if (task.Status == TaskStatus.RanToCompletion && task.Result != null)
                    {
                        var imageResult = task.Result.UnpackOne<GetImageResult>();

                        // The entry may have been removed in the meantime, for example by
                        // selection, so a missing entry is skipped.
                        var entry = Entries.FirstOrDefault(x => x.Id == imageResult.Id);
                        if (entry != null)
                        {
                            entry.Date = imageResult.Date.ToDateTimeEx2();
                            entry.Image = imageResult.GetBitmap();
                            entry.EntryById = imageResult.EntryById;
                            entry.Description = String.IsNullOrEmpty(imageResult.Description)
                                ? imageResult.Name
                                : imageResult.Description;
                            entry.IsDeleted = imageResult.IsDeleted;
                            // Deleted images stay listed when IncludeDeleted is on, but they
                            // cannot be deleted again.
                            entry.CanDelete = !imageResult.IsDeleted;
                        }
                    }
                }
            }

            IsBusy = false;
        }

        // The special entries with Uid.Empty and null ids are dropped by the reconciliation above
        // because no query result has those IDs. They are re-added here if absent.
        if (!Entries.Where(x => x.Id == global::Telbezo.Data.Uid.Empty).Any())
            Entries.Add(new ImageGalleryEntry() { Id = global::Telbezo.Data.Uid.Empty, Title = "Von Datei", CanDelete = false });
        if (!Entries.Where(x => x.Id == null).Any())
            Entries.Add(new ImageGalleryEntry() { Id = null, Title = "Abbruch", CanDelete = false });
        // On the first run, a list with no real images opens the file picker right away instead of
        // showing only the two special entries.
        if (_firstCall)
        {
            _firstCall = false;
            if (Entries.Where(x => !x.Id.IsNullOrEmpty()).Count() == 0)
            {
                UploadNewImage();
            }
        }

        // Runs after both special entries are added, so the collection's sort order decides where
        // they end up.
        Entries.Sort();
    }



    #endregion

    #region Private Implementation
    /// <summary>
    /// Clearing first means the following reconciliation starts from an empty list, so every entry
    /// found is queried again.
    /// </summary>
    private void RefreshEntries()
    {
        Entries.Clear();
        SetEntries();
    }

    /// <summary>
    /// The casts rely on the constructor having created both commands as RelayCommand instances.
    /// </summary>
    private void OnIsBusyChanged()
    {
        ((RelayCommand)MyImageSelectedCommand).OnCanExecuteChanged();
        ((RelayCommand)MyImageDeleteCommand).OnCanExecuteChanged();
    }
    #endregion

    #region Attached Property Callbacks

    #endregion

    #region DependencyProperty Callbacks
    /// <summary>
    /// Fires both on becoming visible and on becoming hidden; when hidden, the list is cleared and
    /// SetEntries returns at its visibility check.
    /// </summary>
    private void ImageSelector_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        RefreshEntries();
    }
    /// <summary>
    /// Before Loaded, changes are ignored because the Loaded handler performs the first refresh.
    /// </summary>
    private static void OnSubjectIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ImageSelector i && i.IsLoaded)
        {
            i.RefreshEntries();        
        }

    }
    
    private static void OnEngineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ImageSelector i && i.IsLoaded)
        {
            i.RefreshEntries();
        }

    }

    /// <summary>
    /// Runs for every IsBusy change, both to true and to false.
    /// </summary>
    private static void OnIsBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ImageSelector i)
            i.OnIsBusyChanged();
    }

    /// <summary>
    /// The same pattern as OnIncludeDeletedChanged and OnIncludeNewChanged: each reloads only a
    /// loaded control, since the query reads all three flags.
    /// </summary>
    private static void OnIncludeReferencedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ImageSelector b &&  b.IsLoaded)
        {
            b.RefreshEntries();
        }

    }

    private static void OnIncludeDeletedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ImageSelector b && b.IsLoaded)
        {
            b.RefreshEntries();
        }

    }

    private static void OnIncludeNewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ImageSelector b && b.IsLoaded)
        {
            b.RefreshEntries();
        }

    }


    #endregion
}
