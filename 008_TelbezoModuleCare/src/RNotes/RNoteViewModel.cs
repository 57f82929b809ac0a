/*
 * Edits one RNote in a WPF view: its dates and time, keyword, text, labels, attached document
 * references and the forms embedded in it. SetRNote must run first; it loads the note, works out
 * ownership rights and builds one form view model per stored form. While editing, the properties
 * write straight into the note, and forms that expose a keyword, a date or a report-text label are
 * kept in sync with it. CloseAndCheckIfChanged writes the forms back into the note and asks the
 * change auditor whether anything differs. Image and document commands go through the
 * command/query engine.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Autofac;
using Caliburn.Micro;
using Microsoft.Extensions.Logging;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Documents;
using Telbezo.Data.Forms;
using Telbezo.Data.InformationProvider;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Images;

namespace Telbezo.Module.Care.RNotes;

public class RNoteViewModel : PropertyChangedBase, IFormsCollection
{
        /// <summary>
        /// The note being edited, assigned in SetRNote; most accessors read or write it directly
        /// rather than keeping copies.
        /// </summary>
        private RNote _rnote;
    private string _subjectName;
    /// <summary>
    /// The first form view model that supplies a keyword; while it is set, Keyword follows that
    /// form and CanEditKeyword is false.
    /// </summary>
    private IFormVMWithKeyword _formWithKeyword;
    private IFormVMWithReportTextLabel _formVMWithReportTextInfo;
    private readonly IInformationProvider<string, Uid> _subjectNameProvider;
    private readonly IFormVMFactory _formVMFactory;
    private readonly IAuthenticationContext _authenticationContext;
    /// <summary>
    /// The form models keyed by form index, mirroring _rnote.Forms; FormVMs is rebuilt from this
    /// map and CloseAndCheckIfChanged writes it back into the note.
    /// </summary>
    private readonly Dictionary<int, IForm> _forms = new();
    private readonly RelayCommand _deleteDocumentCommand;
    private readonly RelayCommand _changeDocumentCommand;
    private readonly RelayCommand _addImageCommand;
    private bool _hasDateTo;
    /// <summary>
    /// Starts true; turned false once the note holds any form, which also clears HasDateTo.
    /// </summary>
    private bool _canHaveDateTo = true;
    private bool _canChangeDate = true;
    private bool _isAddImageVisible;
    private bool _isMergingToPdf;
    /// <summary>
    /// Stays null when SetRNote is called without an auditor, and CloseAndCheckIfChanged then
    /// reports the note as changed.
    /// </summary>
    private RNoteChangedAuditor _rNoteChangeAuditor;
    private bool _isTextVisible;
    private string _textLabel;

    public ObservableCollection<IFormVM> FormVMs { get; } = new ObservableCollection<IFormVM>();

    public RNoteViewModel(
        IInformationProviderFactory informationProviderFactory,
        IFormVMFactory formVMFactory,
        ICmdQryEngine engine,
        IAuthenticationContext authenticationContext)
    {
        // A null factory leaves the subject-name provider null.
        _subjectNameProvider = informationProviderFactory?.OfName();
        _formVMFactory = formVMFactory;
        _authenticationContext = authenticationContext;
        Engine = engine;

        _deleteDocumentCommand = new RelayCommand(o =>
            {
                var id = o as Uid;
                RemoveImage(id);
            },
            _ => IsMine);

        _changeDocumentCommand = new RelayCommand(o =>
            {
                var id = o as Uid;
                ChangeImage(id);
            },
            id => _rnote.DocumentReferences.Where(x => x.Value.DocumentId == id as Uid)
                .Select(x => x.Value.DescriptionCase == DocumentRef.DescriptionOneofCase.ImageDescription)
                .FirstOrDefault());

        _addImageCommand = new RelayCommand(async o =>
            {
                var id = o as Uid;
                await AddImage(id);
            },
            _ => IsMine);
    }

    public string SubjectName
    {
        get => _subjectName;
        private set => this.SetProperty(ref _subjectName, value, () => SubjectName);
    }

    public bool HasDateTo
    {
        get => _hasDateTo;
        set
        {
            this.SetProperty(ref _hasDateTo, value, () => HasDateTo);
            // Turning the range off collapses the end onto the start, so a single-day note has To
            // equal to From.
            if (!_hasDateTo)
            {
                To = _rnote.From.ToDateTime();
            }
            NotifyOfPropertyChange(nameof(IsMutableChangeable));
        }
    }

    public bool CanHaveDateTo
    {
        get => _canHaveDateTo;
        set
        {
            // SetProperty reports whether the value changed, so the range is cleared only on a
            // real change to false.
            if (this.SetProperty(ref _canHaveDateTo, value, () => CanHaveDateTo) && !value && HasDateTo)
            {
                HasDateTo = false;
            }
        }
    }

    public bool CanChangeDate
    {
        get => _canChangeDate; 
        set => this.SetProperty(ref _canChangeDate, value, () => CanChangeDate);
    }

    public DateTime Date
    {
        get => _rnote?.From == null ? default(DateTime) : _rnote.From.ToDateTime().Date;
        set
        {
            // With no range, From keeps the time of day held in Time and To is moved to match it:
            // picking 5 March with Time 14:30 gives From and To of 5 March 14:30.
            if (!HasDateTo)
            {
                var from = Time == null ? new LocalDate(value.Date) : new LocalDate(value.Date.Add(Time.Value.TimeOfDay));

                if (_rnote != null && _rnote.From != from)
                {
                    _rnote.From = from;
                    _rnote.To = _rnote.From;
                    NotifyOfPropertyChange(() => Date);
                }
            }
            else
            {
                // With a range, From takes the date at midnight; if the end now falls before it,
                // To moves to the end of the new start day.
                var from = new LocalDate(value.Date);
                if (_rnote != null && _rnote.From != from)
                {
                    _rnote.From = from;

                    if (_rnote.To < _rnote.From)
                    {
                        _rnote.To = _rnote.From.DayEndDate();
                        NotifyOfPropertyChange(() => To);
                    }

                    NotifyOfPropertyChange(() => Date);
                }
            }

            // Forms that carry a date receive the note's new start date.
            foreach (var x in FormVMs.Where(x => x is IFormVMWithDate).Select(x => x as IFormVMWithDate))
            {
                x.Date = _rnote.From;
            }
        }
    }

    public DateTime To
    {
        get => _rnote?.To == null ? default(DateTime) : _rnote.To.ToDateTime().Date;
        set
        {
            // The end value is always stored as the end of the chosen day.
            var to = new LocalDate(DateTimeHelper.DayEndDate(value));
            if (_rnote != null && _rnote.To != to)
            {
                _rnote.To = to;
                // An end before the start swaps them: with From 10 March and a new To of 5 March,
                // To becomes the end of 10 March and From becomes the end of 5 March.
                if (_rnote.To < _rnote.From)
                {
                    _rnote.To = _rnote.From.DayEndDate();
                    _rnote.From = to;
                    NotifyOfPropertyChange(() => Date);
                }

                NotifyOfPropertyChange(() => To);
            }
        }
    }

    public DateTime? Time
    {
        // A start at exactly midnight counts as having no time, so null is returned; any other
        // time returns the full start.
        get => _rnote?.From == null ? null : (_rnote.From == _rnote.From.Date ? null : _rnote.From.ToDateTime());
        set
        {
            // Clearing the time puts the start back to midnight of its date; setting one combines
            // it with the current Date. From and To then both take that value.
            var from = value == null ? _rnote.From.Date : new LocalDate(Date.Date.Add(value.Value.TimeOfDay));
            if (_rnote != null && _rnote.From != from)
            {
                _rnote.From = from;
                _rnote.To = _rnote.From;
                NotifyOfPropertyChange(() => Time);
            }
        }
    }

    public string Keyword
    {
        get => _rnote?.Keyword;
        set
        {
            if (_rnote != null && _rnote.Keyword != value)
            {
                _rnote.Keyword = value;
                NotifyOfPropertyChange(() => Keyword);
                // CanClose depends on the keyword being non-empty, so it is refreshed along with
                // Keyword.
                NotifyOfPropertyChange(() => CanClose);
            }
        }
    }
    public bool CanEditKeyword => _formWithKeyword == null;

    public string Text
    {
        get => _rnote?.Text;
        set
        {
            if (_rnote != null && _rnote.Text != value)
            {
                _rnote.Text = value;
                NotifyOfPropertyChange(() => Text);
            }
        }
    }

    public bool Mutable
    {
        get => _rnote?.Mutable ?? false;
        set
        {
            if (_rnote != null && _rnote.Mutable != value)
            {
                _rnote.Mutable = value;
                NotifyOfPropertyChange(nameof(Mutable));
                NotifyOfPropertyChange(nameof(IsMutableChangeable));
            }
        }
    }

    /// <summary>
    /// A note that is not mutable and has no labels can be made mutable only when it has a range
    /// ending today or later; a mutable or labelled note always returns true.
    /// </summary>
    public bool IsMutableChangeable => (_rnote?.Mutable ?? false) == false && _rnote?.Labels.Any() != true ? HasDateTo && To >= DateTime.Today : true;

    public bool IsTextVisible
    {
        get => _isTextVisible;
        set => this.SetProperty(ref _isTextVisible, value, () => IsTextVisible);
    }

    public string TextLabel
    {
        get => _textLabel;
        set => this.SetProperty(ref _textLabel, value, () => TextLabel);
    }

    public string[] Labels
    {
        // Unlike the other accessors this one does not guard against a missing note.
        get => _rnote.Labels.ToArray();
        set
        {
            if ((_rnote) != null)
            {
                // A null or empty array clears every label; otherwise only the difference is
                // applied, removing labels not in value and adding new ones, so labels present in
                // both keep their place.
                if (value == null || value.Length == 0)
                {
                    _rnote.Labels.Clear();
                }
                else
                {
                    // ToArray takes a snapshot so labels can be removed while the set difference
                    // is being enumerated.
                    foreach (var x in _rnote.Labels.Except(value).ToArray())
                    {
                        _rnote.Labels.Remove(x);
                    }

                    foreach (var x in value.Except(_rnote.Labels))
                    {
                        _rnote.Labels.Add(x);
                    }
                }
            }

            NotifyOfPropertyChange(nameof(Labels));
            NotifyOfPropertyChange(nameof(IsMutableChangeable));
        }
    }

    public bool CanClose => !string.IsNullOrEmpty(this.Keyword);

    /// <summary>
    /// Counts every reference, not only images.
    /// </summary>
    public bool CanMergeImages => IsMine && this.DocumentRefs.Count() > 1;

    public bool CanShowAddImage => IsMine && !IsAddImageVisible;

    public ICommand DeleteDocumentCommand => _deleteDocumentCommand;
    public ICommand ChangeDocumentCommand => _changeDocumentCommand;
    public ICommand AddImageCommand => _addImageCommand;

    public bool IsAddImageVisible
    {
        get => _isAddImageVisible;
        set => this.SetProperty(ref _isAddImageVisible, value, () => IsAddImageVisible);
    }

    public bool IsMergingToPdf
    {
        get => _isMergingToPdf;
        set => this.SetProperty(ref _isMergingToPdf, value, () => IsMergingToPdf);
    }

    public Uid SubjectId => _rnote.SubjectId;
    public Uid SubjectTextId => _rnote?.Id;
    public ICmdQryEngine Engine { get; }
    public IEnumerable<DocumentRef> DocumentRefs => _rnote?.DocumentRefsSorted;
    public bool IsMine { get; private set; }

    public void ShowAddImage()
    {
        IsAddImageVisible = true;
        NotifyOfPropertyChange(() => CanShowAddImage);
    }

    public async Task MergeImages()
    {
        // Only image references are merged; PDF references stay as they are.
        var images = DocumentRefs.Where(x => x.DescriptionCase == DocumentRef.DescriptionOneofCase.ImageDescription).Select(x => x.DocumentId).ToArray();
        if (!images.Any())
        {
            return;
        }

        IsMergingToPdf = true;
        var mergeCmd = new MergeImagesToPdfCommand()
        {
            Id = Uid.NewGuid(),
            SubjectId = SubjectId,
        };
        mergeCmd.Documents.AddRange(images);

        // On failure the flag is reset and the note keeps its images.
        var mergeResult = await Engine.ExecuteAsync(mergeCmd);
        if (!mergeResult.IsSuccess)
        {
            IsMergingToPdf = false;
            return;
        }

        // Each source image is dropped from the note and deleted, then the document created under
        // the merge command's Id is attached through AddImage.
        foreach (var id in images)
        {
            RemoveImage(id);
        }
        await AddImage(mergeCmd.Id);

        IsMergingToPdf = false;
        NotifyOfPropertyChange(() => CanMergeImages);
    }

    public async Task AddImage(Uid id)
    {
        // A null id or a document already referenced skips the query, but the add panel is still
        // closed.
        if (id != null && DocumentRefs.Any(x => x.DocumentId == id) == false)
        {
            var descriptionQuery = new GetDescriptionQuery
            {
                DocumentId = id
            };
            // The engine supplies the description; only image and PDF descriptions are accepted,
            // any other case throws.
            var description = await Engine.QueryOneEx(descriptionQuery);
            var documentRef = new DocumentRef
            {
                DocumentId = id
            };
            switch (description.DescriptionCase)
            {
                case GetDescriptionResult.DescriptionOneofCase.ImageDescription:
                    documentRef.ImageDescription = description.ImageDescription;
                    break;
                case GetDescriptionResult.DescriptionOneofCase.PdfDescription:
                    documentRef.PdfDescription = description.PdfDescription;
                    break;
                default:
                    throw new NotImplementedException($"{description.DescriptionCase}");
            }
            if (!id.IsNullOrEmpty())
            {
                AddDocument(documentRef);
            }
        }
        IsAddImageVisible = false;
        NotifyOfPropertyChange(() => CanShowAddImage);
    }

    public void RemoveImage(Uid id)
    {
        // Null or empty ids are ignored.
        if (id.IsNullOrEmpty())
        {
            return;
        }

        // The reference leaves the note at once; the delete command, with IgnoreError set, is
        // started and not awaited, so this method returns before the engine has finished.
        RemoveDocument(id);
        var removeCmd = new DeleteDocumentCommand
        {
            Id = id,
            IgnoreError = true
        };
        Engine.ExecuteAsync(removeCmd);
    }

    public void ChangeImage(Uid id)
    {
        if (id.IsNullOrEmpty())
        {
            return;
        }

        var docRef = _rnote.DocumentReferences.Where(x => x.Value.DocumentId == id).FirstOrDefault();
        // The dialog edits a copy, so the stored reference stays untouched if nothing changes.
        var documentRef = new DocumentRef(docRef.Value);
        var svcWindow = new SvgControlForDocumentRefWindow
        {
            DocumentRef = documentRef,
            Engine = this.Engine,
            Owner = Application.Current.MainWindow,
        };
        svcWindow.ShowDialog();
        // A changed reference replaces the old one under the same key with its DescriptionVersion
        // raised by one, for example 3 becoming 4.
        if (svcWindow.DocumentRef != null && !_rnote.DocumentReferences[docRef.Key].Equals(svcWindow.DocumentRef))
        {
            svcWindow.DocumentRef.DescriptionVersion = docRef.Value.DescriptionVersion + 1;
            _rnote.DocumentReferences[docRef.Key] = new DocumentRef(svcWindow.DocumentRef);
            NotifyOfPropertyChange(() => DocumentRefs);
        }
    }

    /// <summary>
    /// Raises change notices for the properties read straight from the note after a new note is
    /// loaded.
    /// </summary>
    private void NotifyAll()
    {
        NotifyOfPropertyChange(() => HasDateTo);
        NotifyOfPropertyChange(() => Date);
        NotifyOfPropertyChange(() => Time);
        NotifyOfPropertyChange(() => Keyword);
        NotifyOfPropertyChange(() => CanClose);
        NotifyOfPropertyChange(() => Text);
    }

    public async Task SetRNote(FormContext ctx, RNote rnote, bool withChangeAuditor)
    {
        var principal = await _authenticationContext.GetPrincipal();
        // The user may edit when the note has no owner, is owned by the signed-in subject, is
        // mutable, or is long-period mutable with a start more than one month ago. Dates can
        // change only for such a user and an empty note.
        this.IsMine = rnote?.OwnerId == null || principal.GetSubjectId() == rnote.OwnerId || rnote.Mutable || rnote.IsLongPeriodMutable && rnote.From.AddMonths(1) < LocalDate.Today;
        this.CanChangeDate = IsMine && rnote.IsEmpty();

        _rnote = rnote;
        // A range exists when To is set and differs from From; the backing field is used so the
        // HasDateTo setter does not touch To.
        _hasDateTo = _rnote.To != null && _rnote.To != _rnote.From;
        // When the first reference has Sort 0, each reference with a numeric key gets key times
        // 100, so key "3" sorts as 300, matching the spacing AddDocument uses.
        if (_rnote.DocumentReferences.Count > 0 && _rnote.DocumentReferences.First().Value.Sort == 0)
        {
            foreach (var x in _rnote.DocumentReferences)
            {
                if (Int32.TryParse(x.Key, out var dp))
                {
                    x.Value.Sort = dp * 100;
                }
            }
        }
        if (withChangeAuditor)
        {
            // The auditor is created before the forms are loaded, from the note as it was passed
            // in.
            _rNoteChangeAuditor = new RNoteChangedAuditor(_rnote);
        }
        NotifyAll();

        FormVMs.Clear();
        _forms.Clear();
        var initializeEditTasks = new List<Task>();
        // Each form context is built from the given ctx, adding the note and that form's own index.
        foreach (var form in _rnote.Forms)
        {
            var formCtx = ctx.AddRNote(_rnote).AddFormIndex(form.Key);
            var (formvm, model) = await _formVMFactory.Create(formCtx, form.Value);
            // InitializeEdit is started for each form without waiting, and all of them are awaited
            // together after the loop.
            initializeEditTasks.Add(formvm.InitializeEdit());
            _forms.Add(form.Key, model);
            FormVMs.Add(formvm);
        }
        await Task.WhenAll(initializeEditTasks);

        SetFormWithKeyword();
        SetFormWithReportTextInfo();
        SetIsTextVisibleValue();

        // The subject's name is fetched after the forms are ready; a null provider fails here.
        SubjectName = await _subjectNameProvider.GetAsync(_rnote.SubjectId);

        // A note holding forms cannot have a date range.
        this.CanHaveDateTo = FormVMs.Any() == false;
    }

    public bool CloseAndCheckIfChanged()
    {
        if (IsAddImageVisible)
            this.IsAddImageVisible = false;

        foreach (var sv in this.FormVMs)
        {
            // Each form finishes editing first, so the keyword and models read below hold its
            // latest values.
            sv.AfterEdit();
        }

        if (this._formWithKeyword != null)
        {
            // The keyword is copied from its form one last time before the form's change handler
            // is detached.
            this.Keyword = this._formWithKeyword.Keyword ?? string.Empty;
            UnsetFormwithKeyword();
        }
        if (this._formVMWithReportTextInfo != null)
        {
            UnsetFormWithReportTextInfo();
        }

        var formVMwithDate = FormVMs.Where(x => x is IFormVMWithDate).Select(x => x as IFormVMWithDate).FirstOrDefault();
        if (formVMwithDate != null && _rnote.From != formVMwithDate.Date)
        {
            this.Log().Warn("todo: set date from IFormVMWithDate");
        }

        SetFormContainers();

        // The note's forms are rebuilt from _forms. For forms that hold documents, note-level
        // references to the same document ids are dropped, so each document is referenced once,
        // through its form.
        _rnote.Forms.Clear();
        foreach (var x in _forms)
        {
            if (x.Value is IFormWithDocuments formWithDocsToSync)
            {
                var ctx = FormContext.Start.AddRNote(_rnote).AddFormIndex(x.Key);
                var docIds = formWithDocsToSync.GetDocumentRefs(ctx).Select(x => x.Value.DocumentId).ToArray();
                foreach (var key in _rnote.DocumentReferences.Where(x => docIds.Contains(x.Value.DocumentId)).Select(x => x.Key).ToArray())
                {
                    _rnote.DocumentReferences.Remove(key);
                }
            }
            var formCont = FormContainer.Create(x.Value);
            _rnote.Forms.Add(x.Key, formCont);
        }

        // Without an auditor this always reports a change.
        return _rNoteChangeAuditor?.HasChanged(_rnote) ?? true;
    }

    void SetFormContainers()
    {
    }

    /// <summary>
    /// A null visitor gives false.
    /// </summary>
    public Task<bool> CanApplyVisitor(IFormCollectionVisitor visitor) => visitor?.CanVisit(this) ?? Task.FromResult<bool>(false);

    /// <summary>
    /// After the visitor has changed the forms, the view models are rebuilt so the view shows the
    /// result.
    /// </summary>
    public async Task ApplyVisitor(IFormCollectionVisitor visitor)
    {
        await visitor.Apply(this);
        await RefreshFormVMs();
    }

    /// <summary>
    /// Unlike SetRNote, each form here is created and initialized one after the other, using a
    /// fresh context from FormContext.Start.
    /// </summary>
    public async Task RefreshFormVMs()
    {
        FormVMs.Clear();
        foreach (var pair in this._forms)
        {
            var formContext = FormContext.Start.AddRNote(_rnote).AddFormIndex(pair.Key);
            var vm = await _formVMFactory.Create(formContext, pair.Value);
            await vm.InitializeEdit();
            FormVMs.Add(vm);
        }

        SetFormWithKeyword();
        SetFormWithReportTextInfo();
        SetIsTextVisibleValue();

        this.CanHaveDateTo = FormVMs.Any() == false;
        // Date editing stays allowed only if it already was and every form carries a date.
        this.CanChangeDate = this.CanChangeDate && FormVMs.Where(x => x is IFormVMWithDate == false).Any() == false;
    }

    private void SetIsTextVisibleValue()
    {
        // The text box shows when there are no forms, when the note already has text, or when a
        // form supplies a report-text label.
        IsTextVisible = !FormVMs.Any() || !String.IsNullOrEmpty(_rnote.Text) || _formVMWithReportTextInfo is not null;
    }

    void UnsetFormwithKeyword()
    {
        if (_formWithKeyword is INotifyPropertyChanged npc)
        {
            npc.PropertyChanged -= FormWithKeyword_PropertyChanged;
        }
    }

    /// <summary>
    /// Any earlier handler is detached before choosing the new keyword form, so a rebuilt form list
    /// does not leave two subscriptions.
    /// </summary>
    void SetFormWithKeyword()
    {
        UnsetFormwithKeyword();
        _formWithKeyword = FormVMs.Where(x => x is IFormVMWithKeyword).Cast<IFormVMWithKeyword>().FirstOrDefault();
        if (_formWithKeyword != null)
        {
            Keyword = _formWithKeyword.Keyword ?? string.Empty;
            if (_formWithKeyword is INotifyPropertyChanged npc)
            {
                npc.PropertyChanged += FormWithKeyword_PropertyChanged;
            }
        }
        NotifyOfPropertyChange(() => CanEditKeyword);
    }

    /// <summary>
    /// Only keyword changes are copied; null becomes an empty string, which keeps CanClose false.
    /// </summary>
    private void FormWithKeyword_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(_formWithKeyword.Keyword))
        {
            Keyword = _formWithKeyword.Keyword ?? string.Empty;
        }
    }

    void UnsetFormWithReportTextInfo()
    {
        if (_formVMWithReportTextInfo is INotifyPropertyChanged npc)
        {
            npc.PropertyChanged -= FormWithReportTextInfo_PropertyChanged;
        }
    }

    /// <summary>
    /// Picks the first form with a report-text label, listens for its ShowReportText changes and
    /// copies its label, using an empty string for null.
    /// </summary>
    private void SetFormWithReportTextInfo()
    {
        UnsetFormWithReportTextInfo();
        _formVMWithReportTextInfo = FormVMs.Where(x => x is IFormVMWithReportTextLabel).Cast<IFormVMWithReportTextLabel>().FirstOrDefault();
        if (_formVMWithReportTextInfo is not null)
        {
            if (_formVMWithReportTextInfo is INotifyPropertyChanged npc)
            {
                npc.PropertyChanged += FormWithReportTextInfo_PropertyChanged;
            }

            TextLabel = _formVMWithReportTextInfo.ReportTextLabel ?? string.Empty;
        }
    }

    private void FormWithReportTextInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IFormVMWithReportTextLabel.ShowReportText))
        {
            SetIsTextVisibleValue();
        }
    }

    public void AddDocument(DocumentRef document)
    {
        // The counter is increased first and its new value becomes the key: with a count of 2 the
        // reference gets key "3" and Sort 300.
        var key = (_rnote.DocumentReferencesCount += 1).ToString();
        _rnote.DocumentReferences.Add(key, new DocumentRef(document) { Sort = _rnote.DocumentReferencesCount * 100 });
        NotifyOfPropertyChange(() => DocumentRefs);
        NotifyOfPropertyChange(() => this.CanMergeImages);
    }

    public void RemoveDocument(Uid documentId)
    {
        // Every reference to the document id is removed, not just the first.
        _rnote.DocumentReferences.RemoveAll(x => x.Value.DocumentId == documentId);
        NotifyOfPropertyChange(() => DocumentRefs);
        NotifyOfPropertyChange(() => this.CanMergeImages);
    }

    IEnumerable<KeyValuePair<int, IForm>> IFormsCollection.Forms => _forms;

    void IFormsCollection.AddForm(IForm form)
    {
        // The key comes from _rnote.FormsCount as read after _rnote.AddForm, and the same key is
        // used for _forms and the auditor.
        _rnote.AddForm(form);
        this._forms.Add(_rnote.FormsCount, form);

        this._rNoteChangeAuditor?.AddForm(_rnote.FormsCount, form);
    }

    void IFormsCollection.RemoveForm(int key)
    {
        // The auditor is told before the form leaves the note and the local map.
        this._rNoteChangeAuditor?.RemoveForm(key);

        _rnote.Forms.Remove(key);
        _forms.Remove(key);
    }
}
