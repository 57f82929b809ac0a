/*
 * Declares a writable subject text record: ids, owner and subject, type, validity dates, audit
 * dates and a current number. SubjectTextValues has only a getter, so callers fill the existing
 * list.
 */
using System.Collections;

namespace Telbezo.Data.DataObject.Store
{
    public interface ISubjectText_Write
    {
        LocalDate Created { get; set; }
        int CurrentNr { get; set; }
        int DataObjectType { get; set; }
        LocalDate DateFrom { get; set; }
        LocalDate DateTo { get; set; }
        Uid Id { get; set; }
        LocalDate LastChanged { get; set; }
        Uid OwnerId { get; set; }
        Uid SubjectId { get; set; }
        string TypeId { get; set; }
        IList SubjectTextValues { get; }
    }
}
