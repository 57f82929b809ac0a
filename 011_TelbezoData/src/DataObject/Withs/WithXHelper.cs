/*
 * Declares capability interfaces that a data object can implement, plus two enums. Each interface
 * exposes one kind of related data: indexes, labels, groups, flags, forms, documents, external or
 * plan-task references, feeds, owner, subject, date or period. None of them inherit from another;
 * only IDataObjectWithIsDeleted extends IDataObject.
 */
using System.Collections.Generic;

using Telbezo.Common;
using Telbezo.Data.Documents;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Forms;

namespace Telbezo.Data.DataObject.Withs
{
    /// <summary>
    /// OriginalName gives each member's proto name. Real values start at 10001, and 0 stays
    /// Unspecified.
    /// </summary>
    public enum ExternalReferenceType
    {
        [Google.Protobuf.Reflection.OriginalName("EXTERNAL_REFERENCE_TYPE_UNSPECIFIED")] Unspecified = 0,
        [Google.Protobuf.Reflection.OriginalName("TO_STANDARD_REASON")] ToStandardReason = 10001,
        [Google.Protobuf.Reflection.OriginalName("TO_STANDARD_TASK")] ToStandardTask = 10002,
        [Google.Protobuf.Reflection.OriginalName("JOURNAL_ENTRY_TASK")] JournalEntry_Task = 10003,
        [Google.Protobuf.Reflection.OriginalName("BASE_ID_LV_CODE")] BaseIdLvCode = 10004,
    }
    /// <summary>
    /// Values start at 1, so a default DataEntryType of 0 matches no named member.
    /// </summary>
    public enum DataEntryType
    {
        Unique = 1,
        Point = 2,
        Period = 3,
        Owner = 4,
    }
    public interface IWithIndexes
    {
        IEnumerable<SubjectIndex> GetIndexes();
    }
    public interface IDataObjectWithIsDeleted : IDataObject
    {
        bool IsDeleted { get; set; }
    }
    public interface IWithInformationProviderData
    {
        string[] InformationProviderNames { get; }
    }
    public interface IWithLabels
    {
        IEnumerable<Label> GetLabels();
    }

    public interface IWithExternalReferences
    {
        IEnumerable<DataObjectExternalReference> GetExternalReferences();
    }
    public interface IWithPlanTaskReferences
    {
        /// <summary>
        /// The system clock is passed in, so the references returned may depend on the current
        /// time.
        /// </summary>
        IEnumerable<DataObjectPlanTaskReference> GetPlanTaskReferences(ISystemClock systemClock);
    }
    public interface IWithTagedFeed
    {
        IDictionary<Uid, DateRange> GetTagedFeed();
    }

    public interface IWithOwnerId
    {
        Uid OwnerId { get; set; }
    }
    public interface IWithSubjectId_Write
    {
        Uid SubjectId { get; set; }
    }
    public interface IWithDate
    {
        LocalDate Date { get; set; }
    }
    public interface IWithPeriod
    {
        LocalDate From { get; set; }
        LocalDate To { get; set; }
    }
    public interface IWithGroups
    {
        IEnumerable<SubjectGroup> GetGroups();
    }
    public interface IWithFormReferences
    {
        IEnumerable<DataObjectFormReference> GetFormReferences();

        int FormsCount { get; }

        IDictionary<int, FormContainer> Forms { get; }

        void AddForm(IForm form);
    }

    public interface IWithClean
    {
        void Clean();
    }
    public interface IWithDocuments
    {
        IEnumerable<KeyValuePair<string, DocumentRef>> GetDocumentRefs();
    }

    /// <summary>
    /// Three interfaces declare GetFlags with the same parameters but different return types, so a
    /// class implementing more than one must implement them explicitly.
    /// </summary>
    public interface IWithSubjectFlags
    {
        IEnumerable<SubjectValueFlag> GetFlags();
    }
    public interface IWithSubjectDateFlags
    {
        IEnumerable<SubjectDateFlag> GetFlags();
    }
    public interface IWithSubjectTextFlags
    {
        IEnumerable<SubjectTextValueFlag> GetFlags();
    }
}
