/*
 * Loads note details in batches and writes them into note view models. Kick queues one view model,
 * restarts a 15 ms timer so that calls arriving close together share one load, and returns a task
 * that completes once that view model is filled. Fill queues several and loads them at once. Both
 * paths share the _uids queue and the _tasks map of waiters. Work drains both after querying
 * notes, comments, read confirmations and display names, then derives per-user flags such as new,
 * editable and droppable.
 */
using System.Collections.Concurrent;
using System.Timers;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Cqrs.ReadConfirmation;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Notes;
using Telbezo.Data.Read;

namespace Telbezo.Infrastructure.Notes
{
	public class NoteViewModelDataFiller
	{
		/// <summary>
		/// View models waiting to be loaded, keyed by id; TryAdd keeps the first instance when the
		/// same id is queued twice.
		/// </summary>
		readonly ConcurrentDictionary<Uid, NoteViewModelBase> _uids = new ConcurrentDictionary<Uid, NoteViewModelBase>();
		/// <summary>
		/// Each Kick call for an id adds its own completion source here, so two Kicks for one id
		/// both resolve with the same filled view model.
		/// </summary>
		private readonly ConcurrentDictionary<Uid, List<TaskCompletionSource<NoteViewModelBase>>> _tasks = new ConcurrentDictionary<Uid, List<TaskCompletionSource<NoteViewModelBase>>>();
		private readonly ICmdQryEngine _cmdQryEngine;
		private readonly IInformationProvider<string, Uid> _nameProvider;
		private readonly IInformationProvider<string, Uid> _initialProvider;
		private readonly IAuthenticationContext _authenticationContext;
		private readonly ISystemClock _systemClock;
		private readonly System.Timers.Timer _timer;

		public class DataComment
		{
			public Uid Id { get; set; }
			public string Text { get; set; }
			public string Date { get; set; }
			public string Author { get; set; }
			public bool IsMine { get; set; }
			public bool? IsNew { get; internal set; } = false;
		}

		public class Data
		{
			public int CurrentNr { get; internal set; }
			public string Text { get; internal set; }
			public string Date { get; internal set; }
			public string Author { get; internal set; }

			public string Tagged { get; internal set; }
			public bool IsTagged => !string.IsNullOrEmpty(Tagged);

			public string Ats { get; internal set; }
			public bool CanEdit { get; internal set; }
			public bool CanDrop { get; internal set; }
			public bool CanComment { get; internal set; }
			public Uid[] ReadByIds { get; internal set; }

			public string ReadBy { get; internal set; }
			public bool IsDeleted { get; internal set; }
			public bool IsMine { get; set; }
			public DataComment[] Comments { get; set; }
			public bool? IsNew { get; internal set; } = false;
		}

		public NoteViewModelDataFiller(
			ICmdQryEngine cmdQryEngine,
			IInformationProviderFactory informationProviderFactory,
			IAuthenticationContext authenticationContext,
			ISystemClock systemClock)
		{
			_cmdQryEngine = cmdQryEngine;
			_nameProvider = informationProviderFactory.OfName();
			_initialProvider = informationProviderFactory.OfInitial();
			_authenticationContext = authenticationContext;
			_systemClock = systemClock;

			// Interval is 15 ms; the constructor does not start the timer, only Kick does.
			_timer = new System.Timers.Timer(15);
			_timer.Elapsed += _timer_Elapsed;
		}

		public Task<NoteViewModelBase> Kick(NoteViewModelBase vm)
		{
			_uids.TryAdd(vm.Id, vm);
			// Stop then Start resets the countdown, so Kicks arriving less than 15 ms apart keep
			// postponing the load until they pause.
			_timer.Stop();
			_timer.Start();
			var tc = new TaskCompletionSource<NoteViewModelBase>();
			_tasks.AddOrUpdate(vm.Id, new List<TaskCompletionSource<NoteViewModelBase>>() { tc }, (x, l) =>
			{
				l.Add(tc);

				return l;
			});
			return tc.Task;
		}

		/// <summary>
		/// Work is awaited directly, so view models already queued by Kick are loaded in this same
		/// pass and their waiters completed.
		/// </summary>
		public async Task Fill(IEnumerable<NoteViewModelBase> vms)
		{
			foreach (var vm in vms)
			{
				_uids.TryAdd(vm.Id, vm);
			}

			await Work();
		}

		private async void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_timer.Stop();
			// Ids are captured before Work runs, so on failure only those waiters are faulted; ids
			// queued during the load stay queued.
			var queuedIds = _uids.Keys.ToArray();
			try
			{
				await Work();
			}
			catch (Exception ex)
			{
				foreach (var id in queuedIds)
				{
					_uids.TryRemove(id, out _);
					if (_tasks.TryRemove(id, out var tcs))
					{
						foreach (var tc in tcs)
						{
							tc.TrySetException(ex);
						}
					}
				}
			}
		}

		private async Task Work()
		{
			if (_uids.Count == 0) return;
			// Only view models whose Note is not yet set are loaded.
			var ids = _uids.Where(x => x.Value.Note == null).Select(x => x.Key).ToArray();

			var df = new DataObjectAccess(_cmdQryEngine).GetDataObjectHistoryRepository<Note>();
			var q = new DataObjectByIdsQuery();
			q.Ids.AddRange(ids);
			var noteSts = await df.GetDataObjectsById(ids);
			var notes = noteSts.Select(x => x.GetReadOnlyDataObject<Note>()).ToArray();
			// Names of tagged subjects and initials of authors and @-mentioned subjects are
			// fetched in bulk, so the GetSync calls below can read them without further queries.
			var additionalIds1 = notes.SelectMany(x => x.SubjectTaggedFeed).Distinct().ToArray();
			if (additionalIds1.Length > 0) await _nameProvider.Catch(additionalIds1);

			var additionalIds2 = notes.SelectMany(x => x.SubjectAtFeed).Distinct().ToArray();
			await _initialProvider.Catch(notes.Select(x => x.SubjectId).Union(additionalIds2).Distinct());

			var principal = await _authenticationContext.GetPrincipal();
			var mySubjectId = principal.Identity.SubjectId.ToUidEx();
			var comments = await _cmdQryEngine.QueryEx(new GetNoteCommentsQuery {
				NoteIds = { ids }
			});
			var readConfirmations = await _cmdQryEngine.QueryEx(new GetReadConfirmationsQuery {
				SubjectTextIds = { ids }
			});
			// Read confirmations of the comments themselves decide below whether each comment is
			// new for the current user: written by someone else, dated within 14 days before
			// LdToday, and not confirmed by the current user.
			var commentReadConfirmations = await _cmdQryEngine.QueryEx(new GetReadConfirmationsQuery
			{
				SubjectTextIds = { comments.Select(x => x.Id) }
			});

			// Initials of readers and comment authors are prefetched as well.
			await _initialProvider.Catch(readConfirmations.Select(x => x.SubjectId).Union(comments.Select(x => x.SubjectId)).Distinct());
			foreach (var id in ids)
			{
				// Only the pass that removes the id fills the view model and completes its
				// waiters.
				if (_uids.TryRemove(id, out var vm))
				{
					var note = notes.Where(x => x.Id == id).FirstOrDefault();
					vm.Note = note;
					if (note != null)
					{
						// Read confirmations count only when their Nr matches this revision
						// number, so a confirmation given at revision 2 no longer counts once the
						// note is at revision 3.
						var currentNr = noteSts.Where(x => x.Id == note.Id).Select(x => x.CurrentNr).FirstOrDefault();
						var data = new Data
						{
							CurrentNr = currentNr,
							Date = note.DateAsString(),
							Author = _initialProvider.GetSync(note.SubjectId),
							Text = note.Text,
							Tagged = string.Join(", ", note.SubjectTaggedFeed.Select(x => "#" + _nameProvider.GetSync(x))),
							Ats = string.Join(", ", note.SubjectAtFeed.Select(x => "@" + _initialProvider.GetSync(x))),
							ReadByIds = readConfirmations.Where(x => x.SubjectTextId == note.Id && x.Nr == currentNr).Select(x => x.SubjectId).Distinct().ToArray(),
							IsDeleted = note.IsDeleted,
							IsMine = note.SubjectId == mySubjectId,
							Comments = comments.Where(x => x.NoteId == note.Id).Select(x => new DataComment
							{
								Id = x.Id,
								Date = x.Date.ToString("dd.MM.yyyy HH:mm"),
								Author = _initialProvider.GetSync(x.SubjectId),
								IsMine = x.SubjectId == mySubjectId,
								Text = x.Text,
								IsNew = x.SubjectId != mySubjectId && x.Date > _systemClock.LdToday().AddDays(-14) && !commentReadConfirmations.Where(xx => xx.SubjectTextId == x.Id).Select(xx => xx.SubjectId).Contains(mySubjectId)
							}).ToArray()
						};
						data.ReadBy = string.Join(", ", data.ReadByIds.Select(x => _initialProvider.GetSync(x)));
						data.IsNew = (vm.Note.SubjectId != mySubjectId || (vm.Note.SubjectAtFeed.Contains(mySubjectId))) && vm.Note.From > _systemClock.LdToday().AddDays(-14) && !data.ReadByIds.Contains(mySubjectId);
						// Editing needs the current user's own undeleted note that nobody has
						// confirmed at the current revision.
						data.CanEdit = !note.IsDeleted && note.SubjectId == mySubjectId && data.ReadByIds.Length == 0;
						// Dropping needs the current user's own undeleted note whose From date is
						// no earlier than 7 days before LdToday; read confirmations play no part.
						data.CanDrop = !note.IsDeleted && note.SubjectId == mySubjectId && vm.Note.From >= _systemClock.LdToday().AddDays(-7);
						data.CanComment = true;
						vm.Data = data;
					}
					else
					{
						// An id the repository did not return still gets an empty Data, so its
						// waiters complete rather than wait forever.
						vm.Data = new Data();
					}

					if (_tasks.TryRemove(id, out var tcs))
					{
						foreach (var tc in tcs)
						{
							tc.SetResult(vm);
						}
					}
				}
			}
		}
	}
}
