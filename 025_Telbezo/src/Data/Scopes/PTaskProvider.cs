/*
 * Reads a subject's plan task records for a date from the history store and turns them into task
 * lists. They come back either as one flat sequence or grouped per record with the title and text
 * flag of the plan reason the record points to. Both paths drop records whose DateTo is before the
 * date.
 */
using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.DataObject.Versionable;
using Telbezo.Data.Read;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Scopes
{
	public class PTaskProvider
	{
		private readonly ICmdQryEngine _cmdQryEngine;

		public PTaskProvider( ICmdQryEngine cmdQryEngine )
		{
			_cmdQryEngine = cmdQryEngine;
		}

		/// <summary>
		/// One plan task record as of the requested date, with its reason's title and text flag
		/// copied in; PlanReasonId is Uid.Empty when the record has none.
		/// </summary>
		public class Entry
		{
			public Uid ID { get; set; }
			public Uid PlanReasonId { get; set; }
			public string Title { get; set; }
			public string Note { get; set; }

			public bool HasText { get; set; }

			public IEnumerable<PTask> Tasks { get; set; }
		}

		/// <summary>
		/// The result is a deferred LINQ sequence, so a PTaskBuilder runs for each kept record
		/// every time the caller enumerates it.
		/// </summary>
		public async Task<IEnumerable<PTask>> GetTasksAsync( Uid subjectId, LocalDate date )
		{
			var allTasks = ( await new DataObjectAccess( _cmdQryEngine ).GetDataObjectHistoryRepository<PlanTasks>( date )
				.GetDataObjects( subjectId, date ) ).Where( x => x.DateTo >= date );

			return allTasks.SelectMany( x =>
				new PTaskBuilder( new DataObjectVersionable<PlanTasks>( x ) ).GetPlanTasks( null, null, null ) );
		}

		public async Task<IEnumerable<Entry>> GetEntriesAsync( Uid subjectId, LocalDate date )
		{
			var doa = new DataObjectAccess( _cmdQryEngine );
			var pt = await doa.GetDataObjectHistoryRepository<PlanTasks>( date )
				.GetDataObjects( subjectId, date );
			var reasons =
				await doa.GetDataObjectRepository<PlanReason>().GetDataObjects( subjectId, date );

			// A record whose DateTo equals the date is kept. If PlanReasonId is set but no loaded
			// reason matches, FirstOrDefault leaves Title null and HasText false.
			return pt.Where( x => x.DateTo >= date ).Select( x => new { Data = x, Dto = x.GetReadOnlyDataObject<PlanTasks>( date ) } ).Where( x => !x.Dto.IsEmpty() ).Select( x =>
				new Entry()
				{
					ID = x.Dto.Id,
					PlanReasonId = x.Dto.PlanReasonId ?? Uid.Empty,
					Tasks = new PTaskBuilder( new DataObjectVersionable<PlanTasks>( x.Data ) ).GetPlanTasksForSpecificVersion( date ),
					Note = x.Dto.Note,
					
					Title = x.Dto.PlanReasonId.IsNullOrEmpty() ? "" : reasons.Where( y => y.Id == x.Dto.PlanReasonId ).Select( y => y.GetTitle() ).FirstOrDefault(),
					HasText = x.Dto.PlanReasonId.IsNullOrEmpty() ? false : reasons.Where( y => y.Id == x.Dto.PlanReasonId ).Select( y => y.HasText() ).FirstOrDefault()
				} ).ToList();
		}
	}
}
