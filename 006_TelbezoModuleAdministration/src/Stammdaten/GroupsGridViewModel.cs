/*
 * Screen model for assigning a branch's clients or vendors to non-system groups through per-row
 * checkboxes. Fill loads the groups that fit the current attribute, queries each subject's
 * memberships in the current branch and builds one Entry per subject. Toggling a checkbox in an
 * Entry calls AddGroup or RemoveGroup, which edit the unit of work's Groups object and restart a
 * two-second timer, so a burst of clicks ends in one commit. SaveNowIfTriggered commits a pending
 * save at once before group editing and on deactivation. Changing CurrentBranch or Attribute
 * reloads everything through Fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Cqrs.SubjectGroups;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;
using Telbezo.Data.Services;
using Telbezo.Data.UnitOfWork;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.History;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Administration.Stammdaten;

public class GroupsGridViewModel : ScreenTD
{
	/// <summary>
	/// One grid row per subject; Groups parallels the group array passed in, so column i is
	/// groups[i].
	/// </summary>
	public class Entry : System.ComponentModel.INotifyPropertyChanged
	{
		private readonly GroupInfo[] _groupInfos;

		public Uid SubjectId { get; }

		public string Name { get; }

		/// <summary>
		/// Computed on every read, so the toggle handler raises its change notification by hand.
		/// </summary>
		public bool HasGroup => Enumerable.Any(Enumerable.Where(Groups, (SelectableEntity<Uid> x) => x.IsSelected));

		public SelectableEntity<Uid>[] Groups { get; }

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public Entry(Uid subjectId, string name, GroupInfo[] groups, IEnumerable<Uid> memberOf, Action<GroupInfo> addToGroup, Action<Uid> removeFromGroup)
		{
			SubjectId = subjectId;
			Name = name;

			_groupInfos = groups.ToArray();
			// IsSelected is set here before the handlers below are attached, so loading the
			// initial membership never calls addToGroup or removeFromGroup.
			Groups = groups.Select(x => new SelectableEntity<Uid>(x.Id) { IsSelected = memberOf.Contains(x.Id) }).ToArray();

			foreach (var entity in Groups)
			{
				entity.PropertyChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs ee)
				{
					if (ee.PropertyName == "IsSelected")
					{
						var sel = s as SelectableEntity<Uid>;
						if (sel != null)
						{
							if (sel.IsSelected)
								addToGroup?.Invoke(Enumerable.FirstOrDefault(Enumerable.Where(_groupInfos, (GroupInfo x) => x.Id == sel.Entity)));
							else
								removeFromGroup?.Invoke(sel.Entity);
						}

						// Raised for both selecting and clearing, since either can change
						// HasGroup.
						RaisePropertyChanged("HasGroup");
					}
				};
			}
		}

		private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}

	private readonly IInformationProvider<GroupInfo, Uid> _groupInfoProvider;

	private readonly IInformationProvider<string, Uid> _subjectNameProvider;

	private readonly IInformationProvider<string, Uid> _branchNameProvider;

	private readonly IAuthenticationContext _authenticationContext;

	private readonly ICmdQryEngine _qryEngine;

	private readonly IUnitOfWork _uow;

	private readonly Func<IEditDataObjectStrategy> _editDataObjectStrategy;

	private readonly IIsBusyController _isBusyController;

	/// <summary>
	/// Save timer: each change restarts it, and its Tick commits once after two quiet seconds.
	/// </summary>
	private readonly DispatcherTimer _timer;

	private Dictionary<Uid, string> _branches;

	private GroupInfo[] _groups;

	private IEnumerable<Entry> _entries;

	private Uid _currentBranch;

	/// <summary>
	/// Client by default, so ShowClients starts as true.
	/// </summary>
	private SubjectAttribute _subjectAttribute = SubjectAttribute.Client;

	private readonly Func<ShowHistoryOfDataObjectTypeStrategy<Groups>> _showHistoryStrategy;

	private readonly IXReportPdfViewer _pdfViewer;

	public Dictionary<Uid, string> Branches
	{
		get
		{
			return _branches;
		}
		private set
		{
			SetProperty(ref _branches, value, () => Branches);
		}
	}

	public GroupInfo[] Groups
	{
		get
		{
			return _groups;
		}
		private set
		{
			SetProperty(ref _groups, value, () => Groups);
		}
	}

	public IEnumerable<Entry> Entries
	{
		get
		{
			return _entries;
		}
		private set
		{
			SetProperty(ref _entries, value, () => Entries);
		}
	}

	public Uid CurrentBranch
	{
		get
		{
			return _currentBranch;
		}
		set
		{
			// Reloads only on an actual change; the Fill task is not awaited.
			if (SetProperty(ref _currentBranch, value, () => CurrentBranch))
			{
				Fill();
			}
		}
	}

	public bool ShowClients
	{
		get
		{
			return Attribute == SubjectAttribute.Client;
		}
		set
		{
			// True maps to Client and false to Vendor; the Attribute setter raises the ShowClients
			// notification.
			Attribute = (value ? SubjectAttribute.Client : SubjectAttribute.Vendor);
		}
	}

	public SubjectAttribute Attribute
	{
		get
		{
			return _subjectAttribute;
		}
		set
		{
			if (SetProperty(ref _subjectAttribute, value, () => Attribute))
			{
				Fill();
				// ShowClients is derived from Attribute, so it is notified here.
				this.NotifyOfPropertyChange("ShowClients");
			}
		}
	}

	public GroupsGridViewModel(IInformationProviderFactory informationProviderFactory, IAuthenticationContext authenticationContext, ICurrent<Uid> currentBranch, ICmdQryEngine qryEngine, IUnitOfWorkManager uowManager, Func<IEditDataObjectStrategy> editDataObjectStrategy, IIsBusyController isBusyController, Func<ShowHistoryOfDataObjectTypeStrategy<Groups>> showHistoryStrategy, IXReportPdfViewer pdfViewer)
	{
		_groupInfoProvider = informationProviderFactory?.OfGroups();
		_subjectNameProvider = informationProviderFactory?.OfName();
		_branchNameProvider = informationProviderFactory?.OfBranchName();
		_authenticationContext = authenticationContext;
		_qryEngine = qryEngine;
		_uow = uowManager?.GetUoW();
		_editDataObjectStrategy = editDataObjectStrategy;
		_isBusyController = isBusyController;
		_showHistoryStrategy = showHistoryStrategy;
		_pdfViewer = pdfViewer;
		CurrentBranch = currentBranch.Current;
		_timer = new DispatcherTimer
		{
			Interval = TimeSpan.FromSeconds(2.0)
		};
		// Stopping first makes the timer fire once per burst; the commit task is not awaited.
		_timer.Tick += delegate
		{
			_timer.Stop();
			_uow.DoE.CommitAsync();
		};
		// Not awaited, so the constructor returns before branches and entries are loaded.
		Init();
	}

	private async Task Init()
	{
		var principal = await _authenticationContext.GetPrincipal();
		// Keeps only the principal's own branch and its sub-branches; each key is converted with
		// ToGuidEx2 for the comparison.
		Branches = (await _branchNameProvider.GetAll()).Where((KeyValuePair<Uid, string> x) => BranchHelper.IsEqualOrSubBranch(principal.BranchId, x.Key.ToGuidEx2())).ToDictionary((KeyValuePair<Uid, string> x) => x.Key, (KeyValuePair<Uid, string> x) => x.Value);
		NotifyOfPropertyChange(() => Branches);
		await Fill();
	}

	public async Task Fill()
	{
		// The busy indicator is disposed when the method ends, including on an exception.
		using var busy = _isBusyController?.Start();
		var all = await _groupInfoProvider.GetAll();
		// Drops system groups and groups whose SubjectAttribute lacks the current Attribute, then
		// sorts by name; with Attribute Vendor, a group marked only for Client is left out.
		Groups = all.Where((KeyValuePair<Uid, GroupInfo> x) => !x.Value.IsSystem).Where((KeyValuePair<Uid, GroupInfo> x) => x.Value.SubjectAttribute.Contains(Attribute)).OrderBy((KeyValuePair<Uid, GroupInfo> x) => x.Value.Name)
			.Select((KeyValuePair<Uid, GroupInfo> x) => x.Value)
			.ToArray();
		this.NotifyOfPropertyChange("Groups");
		FindSubjectGroupsOfBranchQuery query = new FindSubjectGroupsOfBranchQuery
		{
			BranchId = CurrentBranch,
			Attribute = (int)Attribute
		};
		SubjectGroupResult[] queryResult = await _qryEngine.QueryEx(query);
		// Awaited before the rows are built, because each row then reads its name with the
		// synchronous GetSync.
		await _subjectNameProvider.Catch(queryResult.Select((SubjectGroupResult x) => x.SubjectId));
		// Every Entry shares the same Groups array, so its checkboxes line up with the Groups
		// columns; the async callbacks are used as Action delegates, so toggling does not wait for
		// AddGroup or RemoveGroup.
		Entries = (from x in queryResult.Select((SubjectGroupResult x) => new Entry(x.SubjectId, _subjectNameProvider.GetSync(x.SubjectId), Groups, x.Groups, async delegate(GroupInfo g)
			{
				await AddGroup(x.SubjectId, g);
			}, async delegate(Uid g)
			{
				await RemoveGroup(x.SubjectId, g);
			})).ToArray()
			orderby x.Name
			select x).ToArray();
		this.NotifyOfPropertyChange("Entries");
	}

	public async Task EditGroups()
	{
		if (_uow == null)
		{
			return;
		}
		// Commits pending membership edits first, so the commit or rollback below concerns only
		// the group edit.
		await SaveNowIfTriggered();
		// Groups are edited at the base branch of the user's branch, not at CurrentBranch.
		Uid branchId = BranchHelper.GetBranchBaseId((await _authenticationContext.GetPrincipal()).BranchId).ToUidEx();
		if (await _editDataObjectStrategy().Edit(_uow, branchId, DataObjectInfo.Create(DataObjectType.Group)))
		{
			await _uow.DoE.CommitAsync();
		}
		else
		{
			_uow.DoE.Rollback();
		}
		// Reloads because the group edit may have added, renamed or removed groups.
		await Fill();
	}

	public async Task Print()
	{
		GroupsWithMembersPdfReportQuery query = new GroupsWithMembersPdfReportQuery
		{
			BranchId = CurrentBranch,
			SubjectAttribute = _subjectAttribute
		};
		await _pdfViewer.Load(query);
	}

	public async Task History()
	{
		// History starts two months before today.
		await _showHistoryStrategy().Show(LocalDate.Today.AddMonths(-2));
	}

	public async Task PrintGroup(GroupInfo group)
	{
		GroupMembersPdfReportQuery query = new GroupMembersPdfReportQuery
		{
			GroupId = group.Id,
			BranchId = CurrentBranch,
			SubjectAttribute = _subjectAttribute
		};
		await _pdfViewer.Load(query);
	}

	private async Task AddGroup(Uid subjectId, GroupInfo group)
	{
		if (_uow == null || group == null || subjectId == null)
		{
			return;
		}
		// A subject without a Groups object gets a new one, which is then saved with the commit.
		Groups groups = await _uow.GetDataObjectOrNew<Groups>(subjectId);
		GroupsEntry groupsEntry = new GroupsEntry
		{
			GroupId = group.Id
		};
		// Dated groups get a range from today with no end; other entries keep their From and To
		// unset.
		if (group.HasDate)
		{
			groupsEntry.From = LocalDate.Today;
			groupsEntry.To = LocalDate.MaxDate;
		}
		groups.Entries.Add(groupsEntry);
		// With changes at 0 s and 1.5 s, the restart moves the single commit to 3.5 s.
		TriggerSave();
	}

	private void TriggerSave()
	{
		_timer.Stop();
		_timer.Start();
	}

	private async Task SaveNowIfTriggered()
	{
		// A running timer means a save is still pending.
		if (_timer.IsEnabled)
		{
			_timer.Stop();
			await _uow.DoE.CommitAsync();
		}
	}

	protected override async Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
	{
		// Edits made within the last two seconds are committed before the screen deactivates.
		await SaveNowIfTriggered();
		await base.OnDeactivateAsync(close, cancellationToken);
	}

	private async Task RemoveGroup(Uid subjectId, Uid groupId)
	{
		if (_uow == null)
		{
			return;
		}
		Groups groups = await _uow.GetDataObjectOrNew<Groups>(subjectId);
		// Matches only an entry valid today, a null From or To counting as open; an entry that
		// ended yesterday is skipped. At most the first match is removed.
		GroupsEntry groupsEntry = Enumerable.FirstOrDefault(Enumerable.Where(groups.Entries, delegate(GroupsEntry x)
		{
			if (x.GroupId == groupId && (x.From == null || x.From <= LocalDate.Today))
			{
				return x.To == null || x.To >= LocalDate.Today;
			}
			return false;
		}));
		// With no match, nothing changes and no save is triggered.
		if (groupsEntry != null)
		{
			groups.Entries.Remove(groupsEntry);
			TriggerSave();
		}
	}
}
