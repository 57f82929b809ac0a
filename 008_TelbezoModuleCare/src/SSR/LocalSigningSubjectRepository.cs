/*
 * Loads one signing subject for a date range by sending a single-subject query through the
 * command/query engine and returning the first subject in the result, or null if none comes back.
 */
using System.Linq;
using Telbezo.Data;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Care.SSR;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;

namespace Telbezo.Module.Care.SSR;

public class LocalSigningSubjectRepository : ISigningSubjectRepository
{
	private readonly ICmdQryEngine cqe;
	public LocalSigningSubjectRepository(ICmdQryEngine cmdQryEngine)
	{
		cqe = cmdQryEngine;
	}

	public async Task<SigningSubject> GetAsync(Uid subjectId,
		DateRange range,
		Action<SigningSubjectFillOptions> configureOptions = null)
	{
		var options = new SigningSubjectFillOptions()
		{
			SubjectId = subjectId,
			From = range.Date,
			To = range.To
		};

		configureOptions?.Invoke(options);

		var query = new GetSigningSubjectQuery()
		{
			Options = options
		};

		query.SubjectIds.Add(subjectId);

		var result = await cqe.QueryOneEx(query);
		return result.SigningSubjects.FirstOrDefault();
	}

}
