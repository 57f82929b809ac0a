/*
 * A bindable pair of a standard's Uid and its title, with both setters going through SetProperty
 * from NotifyPropertyChangedBase.
 */
using Telbezo.Data;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Care
{
    public class PlanStandardWithTitle : NotifyPropertyChangedBase
    {
        Uid _standardID;
        public Uid StandardID
        {
            get => _standardID;
            set => SetProperty(ref _standardID, value, () => StandardID);
        }

        string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, () => Title);
        }
    }
}
