/*
 * Fetches one signing subject for a date range by building fill options, letting the caller adjust
 * them, and sending a one-subject query through the injected engine.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Care;
using Telbezo.Utils;

namespace Telbezo.Data.Care.SSR;

public class SigningSubjectRepository : ISigningSubjectRepository {
  public SigningSubjectRepository(
    ICmdQryEngine cmdQryEngine
  ) {
    _cmdQryEngine = cmdQryEngine;
  }

  public async Task<SigningSubject> GetAsync(Uid subjectId, DateRange range,
      Action<SigningSubjectFillOptions> configureOptions = null
    ) {
    var options = new SigningSubjectFillOptions {
      SubjectId = subjectId,
      From = range.Date,
      To = range.To,
    };
    // Runs after the defaults, so the caller can override the subject and range set above.
    configureOptions?.Invoke(options);

    var query = new GetSigningSubjectQuery {
      Options = options,
    };
    query.SubjectIds.Add(subjectId);

    var resp = await _cmdQryEngine.QueryOneEx(query);

    // A null response gives null, and an empty subject list gives null via FirstOrDefault.
    if (resp == null) {
      return null;
    }
    return resp.SigningSubjects
      .FirstOrDefault();
  }

  private ICmdQryEngine _cmdQryEngine;
}
