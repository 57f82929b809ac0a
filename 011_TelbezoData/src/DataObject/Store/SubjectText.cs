using Google.Protobuf;

namespace Telbezo.Data.DataObject.Store
{
    /// <summary>
    /// The stored subject text (protos/dataobject/store/store.proto) read through ISubjectText: each
    /// SubjectTextValue is one version, valid from DateFrom to DateTo (open when null).
    /// </summary>
    public sealed partial class SubjectText : ISubjectText, ISubjectText_Write
    {
        Telbezo.Data.DataObjectType ISubjectText.DataObjectType => (Telbezo.Data.DataObjectType)DataObjectType;

        System.Collections.IList ISubjectText_Write.SubjectTextValues => SubjectTextValues;

        public IEnumerable<DateRange> GetAvailableDates(LocalDate from) =>
            SubjectTextValues.Where(x => from == null || x.DateTo == null || x.DateTo >= from)
                .OrderByDescending(x => x.DateFrom ?? LocalDate.MinDate).ThenByDescending(x => x.Nr)
                .Select(x => new DateRange(x.DateFrom, x.DateTo));

        public ByteString GetValue(LocalDate date = null) =>
            SubjectTextValues.Where(x => date == null || new DateRange(x.DateFrom, x.DateTo).IsWithin(date))
                .OrderByDescending(x => x.Nr).FirstOrDefault()?.Value;
    }
}
