/*
 * Declares asynchronous loading of a signing subject for a date range, with an optional callback
 * that adjusts the fill options. It also declares a delegate that reads the pinned ids for a
 * subject.
 */
using System;
using System.Threading.Tasks;

namespace Telbezo.Data.Care.SSR
{
    public interface ISigningSubjectRepository
    {
        Task<Telbezo.Data.Care.Signing.SigningSubject> GetAsync(Uid subjectId, DateRange range,
            Action<Telbezo.Data.Care.Signing.SigningSubjectFillOptions> configureOptions = null);
    }

    public delegate Task<Uid[]> ReadPinned(Uid SubjectId);
}
