/*
 * Loads RNote records through one of several entry points (explicit ids, a subject query, a single
 * id, or form object references), drops deleted ones, orders them newest first and hands them to
 * Query. Query stores the notes, calls Catch on the information providers, builds the unique
 * name-to-subject map and sets the display Name. SetSubjectTextIds and Fill also look up which
 * notes carry the pinned flag, and IsPinned reads that result. GetInitial and GetName read from
 * providers that Query has already called Catch on, so they belong after a load. LoadImages then
 * fetches document images for the loaded notes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Adm;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Documents;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.Cqrs.References;
using Telbezo.Data.Cqrs.RNotes;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Read;

namespace Telbezo.Data.Scopes.Care;

public class RNotesScope
{
	private ICmdQryEngine dqs;
	private readonly IInformationProvider<string, Uid>? _subjectNameProvider;
	private readonly IInformationProvider<string, Uid>? _subjectInitialProvider;
	private readonly IInformationProvider<Adm.Address, Uid>? _subjectAddressProvider;
	private readonly IInformationProvider<LocalDate, Uid>? _subjectBirthdateProvider;
	private readonly IInformationProvider<string, Uid>? _subjectTextInitialsProvider;

	private RNote[]? _rnotes;
	private GetImageResult[]? _images;

	public RNotesScope(ICmdQryEngine cmdQryEngine, IInformationProviderFactory? informationProviderFactory)
	{
		dqs = cmdQryEngine;

		_subjectNameProvider = informationProviderFactory?.OfName();
		_subjectInitialProvider = informationProviderFactory?.OfInitial();
		_subjectAddressProvider = informationProviderFactory?.OfAddress();
		_subjectBirthdateProvider = informationProviderFactory?.OfBirthdate();
		_subjectTextInitialsProvider = informationProviderFactory?.OfSubjectTextInitials();

		Names = [];
	}

	public DateRange? Range { get; set; }
	public string? Name { get; set; }
	/// <summary>
	/// Keys are subject names made unique with trailing underscores; the map is never cleared, so
	/// it grows across successive loads.
	/// </summary>
	public SortedDictionary<string, Uid> Names { get; }

	public IEnumerable<RNote> RNotes => _rnotes ?? [];
	public IEnumerable<GetImageResult> Images => _images ?? [];
	/// <summary>
	/// Set only by SetSubjectTextIds and Fill; the other entry points leave any earlier value in
	/// place.
	/// </summary>
	public Uid[]? PinnedRNotes { get; private set; }
	public IInformationProvider<string, Uid>? SubjectTextInitialsProvider => _subjectTextInitialsProvider;
	public IInformationProvider<string, Uid>? SubjectInitialProvider => _subjectInitialProvider;

	public async Task<object?> SetSubjectTextIds(IEnumerable<Uid> ids, LocalDate? date = null)
	{
		var doa = new DataObjectAccess(dqs);
		// One read is started per id and all are awaited together; null results and results with a
		// null Id are dropped afterwards.
		var tasks = ids.Select(x => doa.GetReadOnlyDataObjectById<RNote>(x, date)).ToArray();

		await Task.WhenAll(tasks);
		var rnotes = tasks.Select(x => x.Result)
			.Where(x => x != null && x.Id != null)
			.Where(x => !x.IsDeleted)
			.OrderByDescending(x => x.From)
			.ToArray();

		if (rnotes.Length != 0)
		{
			// The flag lookup uses all requested ids, not only those that survived filtering, and
			// is skipped when no note remains.
			var findPinned = FindSubjectTextsWithFlag3.Create(SubjectTextFlagNames.PinnedRNote, ids);
			var foundIds = await dqs.QueryEx(findPinned);
			PinnedRNotes = foundIds.Select(x => x.Id).ToArray();
		}

		return await Query(rnotes);
	}

	public async Task<object?> Fill(RNotesBySubjectIdQuery rnoteQuery)
	{
		var results = await dqs.QueryEx(rnoteQuery);
		var rnotes = results
			.SelectMany(x => x.UnpackMany<RNote>())
			.Where(x => !x.IsDeleted)
			.OrderByDescending(x => x.From)
			.ToArray();

		// Other entry points reset Range to null, so only Fill leaves a date window.
		Range = new DateRange(rnoteQuery.From, rnoteQuery.To);

		// Here the pinned lookup is keyed by the distinct subject ids of the loaded notes rather
		// than by note ids.
		var query = FindSubjectTextsWithFlag2.Create(SubjectTextFlagNames.PinnedRNote,
			rnotes.Select(x => x.SubjectId).Distinct());
		var foundIds = await dqs.QueryEx(query);
		PinnedRNotes = foundIds.Select(x => x.Id).ToArray();

		return await Query(rnotes);
	}

	public async Task<object?> SetRNote(Uid id)
	{
		var doa = new DataObjectAccess(dqs);
		var rnote = await doa.GetDataObjectRepository<RNote>().GetDataObjectById(id);

		Range = null;
		// The single note goes to Query without the IsDeleted filter the other entry points apply.
		return await Query([ rnote ]);
	}

	public async Task<object?> SetObjectId(Uid subjectId, string objectId)
	{
		var query = new GetDataObjectsOfFormReferenceQuery
		{
			ObjectIds = objectId ?? string.Empty,
			SubjectId = subjectId
		};

		var imageFactories = await dqs.QueryEx(query);
		RNote[] rnotes = imageFactories.Cast<RNote>()
			.Where(x => !x.IsDeleted).OrderByDescending(x => x.From).ToArray();

		Range = null;
		return await Query(rnotes);
	}

	public async Task<object?> SetSameObjectIdAs(Uid subjectTextId)
	{
		var query = new GetDataObjectsOfFormReferenceQuery
		{
			SameObjectIdAs = subjectTextId
		};

		var dataObjects = await dqs.QueryEx(query);
		var rnotes = dataObjects.Cast<RNote>()
			.Where(x => !x.IsDeleted).OrderByDescending(x => x.From).ToArray();

		Range = null;
		return await Query(rnotes);
	}

	public bool IsPinned(RNote rnote)
	{
		if (rnote?.Id != null)
		{
			return PinnedRNotes?.Contains(rnote.Id) == true;
		}

		return false;
	}

	private async Task<object?> Query(RNote[] rnotes)
	{
		// Empty input returns early and keeps the previous notes, Names and Name.
		if (rnotes == null || rnotes.Length == 0)
		{
			return this;
		}

		_rnotes = rnotes.Where(x => x != null).ToArray();

		var subjectIds = _rnotes.Select(x => x.SubjectId).Distinct().ToArray();
		await _subjectNameProvider.Catch(subjectIds);
		await _subjectTextInitialsProvider.Catch(_rnotes.Select(x => x.Id));

		foreach (Uid subjectId in subjectIds)
		{
			string key = _subjectNameProvider.GetSync(subjectId);

			// Two subjects both named "A" get the keys "A" and "A_"; a third becomes "A__". A
			// subject loaded again in a later call also gets a new suffixed key.
			while (Names.ContainsKey(key))
			{
				key += "_";
			}

			Names.Add(key, subjectId);
		}

		var ownerIds = _rnotes.Where(x => x.OwnerId != null).Select(x => x.OwnerId).Distinct();
		// Owner initials and names are cached here for GetInitial's fallback and for name lookups
		// of owners.
		await Task.WhenAll(_subjectInitialProvider.Catch(ownerIds), _subjectNameProvider.Catch(ownerIds));

		// With one subject, Name is "name, dd.MM.yyyy, street" with empty parts left out, so a
		// missing birthdate gives "name, street".
		if (subjectIds.Length == 1)
		{
			var birthdate = _subjectBirthdateProvider != null
				? await _subjectBirthdateProvider.GetAsync(subjectIds[0])
				: null;
			var address = _subjectAddressProvider != null
				? await _subjectAddressProvider.GetAsync(subjectIds[0])
				: null;
			var name = await _subjectNameProvider.GetAsync(subjectIds[0]);

			string[] parts = [
				name,
				birthdate?.ToString("dd.MM.yyyy"),
				address?.Street
			];

			Name = string.Join(", ", parts.Where(x => !string.IsNullOrEmpty(x)));
		}
		else
		{
			// Keys come out in SortedDictionary order and include subjects from earlier loads.
			Name = string.Join(", ", Names.Keys);
		}

		return this;
	}

	public string GetInitial(RNote rnote)
	{
		// The per-note initials keyed by note id are preferred; the owner's initial is used only
		// when the note has no Id.
		return rnote.Id != null
			? _subjectTextInitialsProvider.GetSync(rnote.Id)
			: _subjectInitialProvider.GetSync(rnote.OwnerId);
	}

	public string GetName(Uid subjectId)
	{
		return _subjectNameProvider.GetSync(subjectId);
	}

	public IEnumerable<RNote> GetRNotesFromSubject(Uid subjectId)
	{
		return _rnotes.Where(x => x.SubjectId.Equals(subjectId));
	}

	public async Task LoadImages()
	{
		IEnumerable<RNote> rnotesWithImages = RNotes.Where(x => x.DocumentReferencesCount > 0);
		// Starts from previously loaded images, so repeated calls accumulate. A document is
		// skipped when an image with the same Id is present. A null result is not stored, so that
		// document is queried again on the next call.
		var images = new List<GetImageResult>(_images ?? []);

		foreach (var rnote in rnotesWithImages)
		{
			foreach (var docRef in rnote.DocumentRefsSorted)
			{
				if (images.Where(x => x.Id == docRef.DocumentId).Any() == false)
				{
					var query = GetImageQuery.Create(docRef, rnote.SubjectId);

					var image = await dqs.QueryOneEx(query);
					if (image != null)
					{
						images.Add(image);
					}
				}
			}
		}

		_images = images.ToArray();
	}
}
