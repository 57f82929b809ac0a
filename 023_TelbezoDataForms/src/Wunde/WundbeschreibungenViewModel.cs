using Telbezo.Data.Documents;

namespace Telbezo.Data.Forms.Wunde;

/// <summary>
/// A wound documentation: its open partial wounds (Entries) and closed ones (HiddenEntries), each
/// with its own view model; an edit selects the partial wounds it assesses. As an aggregated form it
/// takes the photos of partial wounds that have none in this version from earlier versions.
/// </summary>
public class WundbeschreibungenViewModel : FormViewModelBase<Wundbeschreibungen>, IFormVMWithKeyword, IFormVMAgg
{
    public class Entry(int index, WundbeschreibungViewModel vm)
    {
        public int Index { get; } = index;

        public WundbeschreibungViewModel VM { get; } = vm;

        public bool IsSelected { get; set; }
    }

    private A.Anleitung? _anleitungAtStart;

    public List<Entry> Entries { get; } = [];

    public List<Entry> HiddenEntries { get; } = [];

    /// <summary>
    /// Lets the closed partial wounds be selected too.
    /// </summary>
    public bool ShowHiddenToSelect { get; set; }

    public string Keyword => Data.Keyword;

    public string Abschlussbericht => Data.Abschlussbericht;

    /// <summary>
    /// The treatment is shown where this version changed it.
    /// </summary>
    public bool HasFields => Data.ChangedAnleitung != null && Data.ChangedAnleitung == Data.Date && Data.GetFields(false).Any();

    protected override async Task SetData(FormContext context, Wundbeschreibungen data)
    {
        await base.SetData(context, data);
        _anleitungAtStart = data.Anleitung?.Clone();
        Entries.Clear();
        HiddenEntries.Clear();
        foreach (var (key, wunde) in data.Wunden.OrderBy(x => x.Key))
        {
            await AddEntry(key, wunde);
        }
    }

    private async Task<Entry> AddEntry(int key, Wundbeschreibung wunde)
    {
        var vm = new WundbeschreibungViewModel();
        await vm.SetData(Context.AddFormIndex(key).AddObjectId(Data.ObjectId), wunde);
        var entry = new Entry(key, vm);
        (wunde.IsHidden ? HiddenEntries : Entries).Add(entry);
        return entry;
    }

    /// <summary>
    /// The partial wounds assessed in this version (all of them where the form records no days).
    /// </summary>
    public WundbeschreibungViewModel[] GetCurrentViewModels() => Entries.Concat(HiddenEntries).OrderBy(x => x.Index)
        .Where(x => Data.Changed.Count == 0 || (Data.Changed.TryGetValue(x.Index, out var day) && day == Data.Date))
        .Select(x => x.VM).ToArray();

    /// <summary>
    /// Adds a new partial wound, numbered after the highest, and selects it.
    /// </summary>
    public async Task AddWunde()
    {
        var key = Data.Wunden.Keys.DefaultIfEmpty().Max() + 1;
        var wunde = new Wundbeschreibung { Seit = Data.Date ?? LocalDate.Today };
        Data.Wunden.Add(key, wunde);
        (await AddEntry(key, wunde)).IsSelected = true;
        RaisePropertyChanged(nameof(Entries));
    }

    /// <summary>
    /// Closes the selected open partial wounds on the form's day.
    /// </summary>
    public void HideWunde()
    {
        foreach (var entry in Entries.Where(x => x.IsSelected).ToList())
        {
            entry.VM.Data.IsHiddenAt = Data.Date ?? LocalDate.Today;
            Entries.Remove(entry);
            HiddenEntries.Add(entry);
        }
        RaisePropertyChanged(nameof(Entries));
        RaisePropertyChanged(nameof(HiddenEntries));
    }

    /// <summary>
    /// The selected partial wounds and a changed treatment count as assessed on the form's day.
    /// </summary>
    public override void AfterEdit()
    {
        Data.Date ??= LocalDate.Today;
        foreach (var entry in Entries.Concat(HiddenEntries).Where(x => x.IsSelected))
        {
            Data.Changed[entry.Index] = Data.Date;
        }
        if (!Equals(Data.Anleitung, _anleitungAtStart))
        {
            Data.ChangedAnleitung = Data.Date;
        }
    }

    public bool IsMissing() => Entries.Any(x => x.VM.Image == null && x.VM.PreviousImage == null);

    /// <summary>
    /// previousVM is an earlier version, stored in the note subjectTextId: its photo (or the one it
    /// took from further back) stands for a partial wound that has none.
    /// </summary>
    public void ApplyAgg(Uid subjectTextId, IFormVMAgg previousVM)
    {
        if (previousVM is not WundbeschreibungenViewModel previous) return;
        foreach (var entry in Entries.Where(x => x.VM.Image == null && x.VM.PreviousImage == null))
        {
            var earlier = previous.Entries.Concat(previous.HiddenEntries).FirstOrDefault(x => x.Index == entry.Index)?.VM;
            entry.VM.PreviousImage = earlier?.Image is { } image
                ? new WundbeschreibungViewModel.ImageOfNote(subjectTextId, image.GetUniqueHashCode(), image.Size)
                : earlier?.PreviousImage;
        }
    }
}

/// <summary>
/// One partial wound in its documentation; Context holds the note (SubjectId, SubjectTextId, Date),
/// the wound (ObjectId) and the partial wound's number (Key).
/// </summary>
public class WundbeschreibungViewModel : FormViewModelBase0<Wundbeschreibung>
{
    /// <summary>
    /// A photo of an earlier note: the note, the photo's hash in it and its size.
    /// </summary>
    public record ImageOfNote(Uid SubjectTextId, int Hash2, DocumentSize Size);

    public FormContext Context { get; private set; } = FormContext.Start;

    public Task SetData(FormContext context, Wundbeschreibung data)
    {
        Context = context;
        return SetData(data);
    }

    public string Keyword => Data.Keyword;

    public DocumentRef? Image => Data.Image;

    public ImageOfNote? PreviousImage { get; set; }

    public IEnumerable<Field> GetFields() => Data.GetFields();

    public string Bemerkung => Data.Bemerkung;

    public bool IsHidden => Data.IsHidden;

    public LocalDate IsHiddenAt => Data.IsHiddenAt;

    public LocalDate Date => Context.GetValue<LocalDate>("Date");

    public string SubjectId => Context.GetValue<Uid>("SubjectId").ToGuidString();

    public string SubjectTextId => Context.GetValue<Uid>("SubjectTextId").ToGuidString();

    public string ObjectId => Context.GetValue<string>("ObjectId");

    public int Key => Context.GetValue<int>("Key");
}
