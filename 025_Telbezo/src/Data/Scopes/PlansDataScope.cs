/*
 * Loads what is needed to show one subject's plan for a date and turns each plan reason into a
 * numbered PlanReasonScope. It gathers the subject's name, the reasons valid on that date, and
 * their tasks, task groups and forms. PlansScope creates a new instance for each selection and
 * calls SetSubjectId on it with the edit flag.
 */
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.Read;
using Telbezo.Data.Care;
using Telbezo.Data.InformationProvider;

namespace Telbezo.Data.Scopes
{
	public class PlansDataScope
	{
		private readonly ICmdQryEngine _cmdQryEngine;
		private readonly ISystemClock _systemClock;
		private readonly PlanReasonsFormStrategy _reasonsFormStrategy;

		protected readonly IInformationProvider<string, Uid> _subjectNameProvider;
		protected readonly IInformationProvider<string, Uid> _stdSystemProvider;
		protected readonly Func<PlanReasonScope> _planReasonScopeFactory;

		public PlansDataScope( ICmdQryEngine cmdQryEngine, IInformationProviderFactory informationProviderFactory,
			Func<PlanReasonScope> planReasonScopeFactory, ISystemClock systemClock, PlanReasonsFormStrategy reasonsFormStrategy )
		{
			_cmdQryEngine = cmdQryEngine;
			_systemClock = systemClock;
			_reasonsFormStrategy = reasonsFormStrategy;
			_subjectNameProvider = informationProviderFactory?.OfName();
			_stdSystemProvider = informationProviderFactory?.OfStandardReasonSystem();
			_planReasonScopeFactory = planReasonScopeFactory;

		}

		public Uid SubjectId { get; private set; }

		public string Name { get; private set; }

		public PlanReasonScope[] PlanReasons { get; private set; }

		public LocalDate Date { get; private set; }

		public async Task SetSubjectId( Uid subjectId, LocalDate date, bool canEdit = false )
		{
			
			var today = _systemClock.LdNow();
			var dt = date ?? today;
			// dt is the day actually read, while Date keeps a value only for a strictly past day.
			// For example, with today or no date given, Date is null and counts as the current
			// view, which is the only case where forms are resolved below.
			Date = date != null && date < today ? date : null;
		
			// Cleared first so an empty subject id leaves no reasons from an earlier call; Name is
			// not reset here.
			PlanReasons = null;
			SubjectId = subjectId;
            
			if ( !subjectId.IsNullOrEmpty() )
			{
				string name = await _subjectNameProvider.GetAsync( SubjectId );
				Name = name ?? "???";

				DataObjectAccess dataObjectAccess = new DataObjectAccess( _cmdQryEngine );
				
				// The three reads are all started before any is awaited, then awaited together.
				Task<ISubjectText[]> reasonsTask = dataObjectAccess.GetDataObjectHistoryRepository<PlanReason>( dt )
					.GetDataObjects( SubjectId, dt, Date );
				Task<ISubjectText[]> tasksTask = dataObjectAccess.GetDataObjectHistoryRepository<PlanTasks>( dt )
					.GetDataObjects( SubjectId, dt, Date );
				Task<ISubjectText> ptgTask = dataObjectAccess.GetDataObjectHistoryRepository<PlanTasksGroups>( dt )
					.GetDataObject( SubjectId );

				await Task.WhenAll( [reasonsTask, tasksTask, ptgTask] );

				// From and To bound the window inclusively, and a null end leaves that side open.
				var reasons = reasonsTask.Result.Select( x => x.GetReadOnlyDataObject<PlanReason>( dt ) )
					.Where( x => x != null && !x.IsEmpty() ).Where( x => (x.From == null || x.From <= dt) && (x.To == null || x.To >= dt) ).ToArray();

				if ( _stdSystemProvider != null )
				{
					// Every distinct standard of the kept reasons is passed to Catch before the
					// per-reason GetSync calls below.
					await _stdSystemProvider.Catch( reasons.SelectMany( x => x.Standards ).Distinct() );
				}

				var tasks = tasksTask.Result.Select( x => x.GetReadOnlyDataObject<PlanTasks>( dt ) ).Where( x => x != null && !x.IsEmpty() )
					.Where( x => (x.From == null || x.From <= dt) && (x.To == null || x.To >= dt) ).ToArray();

				PlanTasksGroups ptg = ptgTask.Result?.GetReadOnlyDataObject<PlanTasksGroups>( dt );
				// Each reason starts with an empty form container. ToDictionary throws if two
				// reasons share an Id, and the lookup below throws unless Resolve returns every
				// reason Id.
				var forms = reasons.ToDictionary( x => x.Id, x => new PlanReasonFormContainer() );
				if ( Date == null && reasons.Length != 0 )
				{
					forms = await _reasonsFormStrategy.Resolve( reasons.Select( x => x.Id ) );
				}

				int index = 1;
				PlanReasons = reasons.OrderBy( x => x.Sort ).ThenBy( x => x.Text ).Select( planReason =>
				{
					var scope = _planReasonScopeFactory();

					if ( _stdSystemProvider != null && planReason.Standards.Count > 0 )
					{
						scope.StdSystem = _stdSystemProvider.GetSync( planReason.Standards.First() );
					}

					// Numbers follow Sort then Text order and are given out before the filter
					// below, so a dropped scope leaves a gap: with three reasons and the middle
					// one dropped, the kept IDs are 1 and 3.
					scope.ID = index++;

					scope.SetPlanReason( dt, planReason, tasks, ptg, forms[ planReason.Id ].FormVMs.ToArray(), canEdit );

					return scope;

				} ).Where( x => !string.IsNullOrEmpty( x.Name ) || !string.IsNullOrEmpty( x.Content ) || x.PlanTasks?.Length != 0 ).ToArray();
			}
		}
	}
}
