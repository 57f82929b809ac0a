// Stand-in for api2: the form reference messages (cqrs/references), answered from the stored report notes.
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.References;
using Telbezo.Data.DataObject;
using Telbezo.Data.Forms;
using Telbezo.Data.Org;
using Api2.Store;

namespace Api2.Engines;

/// <summary>
/// The forms live in the report notes (RNote.Forms, as RNote.AddForm stores them). Each form of a
/// stored note (its current version) is a reference: its form type and, for forms that refer
/// (IFormAsReference2), the object it documents (ObjectId: e.g. one wound through its versions),
/// the plan reason it belongs to (ReasonId), its keyword and whether it is hidden; the note gives
/// the subject text and the period (From/To). Deleted notes refer to nothing, except that
/// GetDataObjectsOfFormReferenceQuery answers the notes themselves (the callers drop the deleted).
/// Without show_hidden, an object whose latest form is hidden (a closed wound) is left out.
/// Notes and their ids come newest first.
/// </summary>
public sealed class FormReferencesEngine(TenantDbContext context) : Engine(context)
{
    private record FormOfNote(RNote Note, FormContainer Container, IForm? Form)
    {
        public string ObjectId => (Form as IFormAsReference2)?.ObjectId ?? string.Empty;

        public Uid? ReasonId => (Form as IFormAsReference2)?.ReasonId;

        public bool IsHidden => (Form as IFormAsReference)?.IsHidden ?? false;

        public GetFormReferencesResult ToResult() => new()
        {
            ReasonId = ReasonId,
            ObjectId = ObjectId,
            Name = (Form as IFormAsReference)?.Keyword ?? Form?.Name ?? string.Empty,
            FormContainerTuple = new FormContainerTuple
            {
                Reference = new FormReference { SubjectTextId = Note.Id, DateFrom = Note.From, DateTo = Note.To },
                Container = Container,
            },
        };
    }

    public override Task<IQueryResult> QueryAsync(IQuery query) => Task.FromResult<IQueryResult>(query switch
    {
        GetFormReferencesOfReasonsQuery q => References(Forms(null).Where(x => !x.ReasonId.IsNullOrEmpty() && q.ReasonIds.Contains(x.ReasonId)
                                                                            && (q.DateTo == null || x.Note.From <= q.DateTo)), q.ShowHidden),
        GetFormReferencesOfFormTypeQuery q => References(Forms(q.SubjectId).Where(x => x.Container.Type == q.FormType
                                                                                      && (q.DateFrom == null || x.Note.To >= q.DateFrom)
                                                                                      && (q.DateTo == null || x.Note.From <= q.DateTo)), q.ShowHidden),
        GetFormReferencesOfObjectIdQuery q => Answer(Forms(null).Where(x => x.ObjectId == q.ObjectId).Take(q.Take > 0 ? q.Take : int.MaxValue)
            .Select(x => x.ToResult()), GetFormReferencesResult.Descriptor),
        GetSubjectTextIdsOfFormReferenceQuery q => Answer(Selected(Forms(q.SubjectId), q).Select(x => x.Note.Id).Distinct(), Uid.Descriptor),
        GetDataObjectsOfFormReferenceQuery q => Answer(DataObjects(q), RNote.Descriptor),
        GetSubjectTextIdsOfFormForManyReferenceQuery q => Answer(Ids(q), Uid.Descriptor),
        _ => MessageContainer.CreateError("No engine"),
    });

    /// <summary>
    /// The forms of the stored notes (of the subject when one is given), newest note first.
    /// </summary>
    private IEnumerable<FormOfNote> Forms(Uid? subjectId, bool withDeleted = false)
    {
        var where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<RNote>();
        if (!subjectId.IsNullOrEmpty()) where.SetSubjectId(subjectId!);
        return Context.SubjectTexts.Find(where.Build())
            .Select(x => x.GetReadOnlyDataObject<RNote>())
            .Where(x => withDeleted || !x.IsDeleted)
            .OrderByDescending(x => x.From)
            .SelectMany(note => note.Forms.OrderBy(x => x.Key)
                .Select(x => new FormOfNote(note, x.Value, FormLocatorsContainer.Instance.CreateData(x.Value))));
    }

    private MessageContainer References(IEnumerable<FormOfNote> forms, bool showHidden)
    {
        var list = forms.ToArray();
        // the forms are newest first: the first of an object is its latest
        var hidden = list.GroupBy(x => x.ObjectId).Where(x => x.First().IsHidden).Select(x => x.Key).ToHashSet();
        return Answer(list.Where(x => showHidden || x.ObjectId.Length == 0 || !hidden.Contains(x.ObjectId)).Select(x => x.ToResult()),
            GetFormReferencesResult.Descriptor);
    }

    /// <summary>
    /// The forms of the objects named (comma-separated), of the objects the forms of a note
    /// document, or of the form types (one, or comma-separated); all forms when none is named.
    /// </summary>
    private IEnumerable<FormOfNote> Selected(IEnumerable<FormOfNote> forms, GetSubjectTextIdsOfFormReferenceQuery q) => q.IdCase switch
    {
        GetSubjectTextIdsOfFormReferenceQuery.IdOneofCase.ObjectIds => OfObjects(forms, q.ObjectIds.Split(',', StringSplitOptions.TrimEntries)),
        GetSubjectTextIdsOfFormReferenceQuery.IdOneofCase.SameObjectIdAs => OfObjects(forms, ObjectIdsOf(q.SameObjectIdAs)),
        GetSubjectTextIdsOfFormReferenceQuery.IdOneofCase.FormType => forms.Where(x => x.Container.Type == q.FormType),
        GetSubjectTextIdsOfFormReferenceQuery.IdOneofCase.FormTypes => forms.Where(x =>
            q.FormTypes.Split(',', StringSplitOptions.TrimEntries).Contains(x.Container.Type.ToString())),
        _ => forms,
    };

    private IEnumerable<RNote> DataObjects(GetDataObjectsOfFormReferenceQuery q)
    {
        var sameAs = q.IdCase == GetDataObjectsOfFormReferenceQuery.IdOneofCase.SameObjectIdAs ? Note(q.SameObjectIdAs) : null;
        var forms = Forms(sameAs?.SubjectId ?? q.SubjectId, true);
        forms = q.IdCase switch
        {
            GetDataObjectsOfFormReferenceQuery.IdOneofCase.ObjectIds => OfObjects(forms, q.ObjectIds.Split(',', StringSplitOptions.TrimEntries)),
            GetDataObjectsOfFormReferenceQuery.IdOneofCase.SameObjectIdAs => OfObjects(forms, sameAs?.GetObjectIds() ?? []),
            GetDataObjectsOfFormReferenceQuery.IdOneofCase.FormType => forms.Where(x => x.Container.Type == q.FormType),
            _ => forms,
        };
        return forms.Select(x => x.Note).DistinctBy(x => x.Id);
    }

    /// <summary>
    /// The notes with forms of the types (any type when none is given) of the clients of the
    /// branch or the group, in the order asked for: by client name, or newest first by the note's
    /// date or by when it was entered.
    /// </summary>
    private IEnumerable<Uid> Ids(GetSubjectTextIdsOfFormForManyReferenceQuery q)
    {
        var subjects = q.SourceIdCase switch
        {
            GetSubjectTextIdsOfFormForManyReferenceQuery.SourceIdOneofCase.BranchId => Of<BranchAttribute>(null)
                .Where(x => x.Entries.Any(e => e.BranchId == q.BranchId)).Select(x => x.SubjectId),
            GetSubjectTextIdsOfFormForManyReferenceQuery.SourceIdOneofCase.GroupId => Of<Groups>(null)
                .Where(x => x.Entries.Any(e => e.GroupId == q.GroupId)).Select(x => x.SubjectId),
            _ => [],
        };
        var subjectIds = subjects.Distinct().ToArray();
        if (subjectIds.Length == 0) return [];

        var where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<RNote>().SetSubjectIds(subjectIds).Build();
        var notes = Context.SubjectTexts.Find(where)
            .Select(x => (Text: x, Note: x.GetReadOnlyDataObject<RNote>()))
            .Where(x => !x.Note.IsDeleted && x.Note.Forms.Values.Any(f => q.FormTypes.Count == 0 || q.FormTypes.Contains(f.Type)));
        var ordered = q.Order switch
        {
            SubjectTextOrder.Client => notes.OrderBy(x => NameOf(x.Note.SubjectId)).ThenByDescending(x => x.Note.From),
            SubjectTextOrder.InsertDate => notes.OrderByDescending(x => x.Text.Created),
            _ => notes.OrderByDescending(x => x.Note.From),
        };
        return ordered.Select(x => x.Note.Id);
    }

    private static IEnumerable<FormOfNote> OfObjects(IEnumerable<FormOfNote> forms, IEnumerable<string> objectIds)
    {
        var ids = objectIds.Where(x => x.Length > 0).ToHashSet();
        return forms.Where(x => ids.Contains(x.ObjectId));
    }

    private IEnumerable<string> ObjectIdsOf(Uid noteId) => Note(noteId)?.GetObjectIds() ?? [];

    private RNote? Note(Uid id) => Context.SubjectTexts.Find(new DataObjectQueryPredicateParameterBuilder().SetId(id).Build())
        .Select(x => x.GetReadOnlyDataObject() as RNote).FirstOrDefault();

    private IEnumerable<T> Of<T>(IEnumerable<Uid>? subjectIds) where T : IDataObject
    {
        var where = new DataObjectQueryPredicateParameterBuilder().SetDataObjectInfo<T>();
        if (subjectIds != null) where.SetSubjectIds(subjectIds);
        return Context.SubjectTexts.Find(where.Build()).Select(x => x.GetReadOnlyDataObject<T>());
    }

    private string NameOf(Uid subjectId) =>
        Of<Telbezo.Data.Adm.Name>([subjectId]).Select(x => $"{x.Name1} {x.Name2}").FirstOrDefault() ?? string.Empty;
}
