/*
 * Holds the selectable change dates and the current date for the signing history options.
 * SetProperty raises the notification the data provider listens for. SubjectId is set by that
 * provider.
 */
using System.Collections.ObjectModel;
using Telbezo.Data;
using Telbezo.Data.DataObject;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care.SigningHistory;

public class SigningHistoryOptionsViewModel : NotifyPropertyChangedBase
{
    private LocalDate _selectedDate;

    public ObservableCollection<LocalDate> Dates { get; } = new();

    public LocalDate SelectedDate
    {
        get => _selectedDate;
        set => SetProperty(ref _selectedDate, value, () => SelectedDate);
    }

    internal Uid SubjectId { get; set; }
}
