/*
 * Holds the editing state for a name record. StartEdit wraps the given Name in a NameNPC and
 * exposes it as DFO; if the argument is null or not a Name, a new empty Name is wrapped instead.
 * LockData controls editability through CanEditData. Unlock asks the user through the dialog
 * manager and clears the lock only on a Yes answer.
 */
using System;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Name = Telbezo.Data.Adm.Name;

namespace Telbezo.Module.Administration
{
    /// <summary>
    /// Edits a person's name record. The data starts unlocked; a caller may lock it (LockData), and
    /// locked data can be unlocked only through the confirmation in Unlock.
    /// </summary>
    public class NameDOEditViewModel : NotifyPropertyChangedBase, IDataObjectEditVM
    {
        private readonly IDialogManager _dialogManager;
        private NameNPC _dFO;

        private bool _isInitialVisible;

        private bool _lockData;

        public NameDOEditViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
            // Fixed salutation choices, set once; the property has no setter.
            Prefixes = new[] { "Frau", "Herr" };
        }

        public NameNPC DFO
        {
            get => _dFO;
            private set => SetProperty(ref _dFO, value);
        }

        public bool LockData
        {
            get => _lockData;
            set
            {
                _lockData = value;
                NotifyOfPropertyChange(nameof(LockData));
                // CanEditData is derived from _lockData, so it needs its own notification. Without
                // it, bound controls would keep showing the old editable state. Both events fire
                // even when the value is unchanged.
                NotifyOfPropertyChange(nameof(CanEditData));
            }
        }

        public bool CanEditData => !_lockData;

        public DateTime Since { get; set; }

        public string[] Prefixes { get; }

        public bool IsInitialVisible
        {
            get => _isInitialVisible;
            set => SetProperty(ref _isInitialVisible, value);
        }

        public Task StartEdit(IDataObject d)
        {
            // The as-cast turns a non-Name object into null, which the overload below replaces
            // with a new Name.
            return StartEdit(d as Name);
        }

        public Task StartEdit(Name d)
        {
            DFO = new NameNPC(d ?? new Name());
            return Task.CompletedTask;
        }

        public async Task Unlock()
        {
            // Only a Yes result unlocks; any other answer leaves LockData as it was.
            if (await _dialogManager.ShowMessageAsync(
                    "Stammdaten dürfen nur korrigiert und nicht überschrieben werden. Achten Sie darauf, dass Sie durch die Änderung nicht die Person ändern! Sie können alternativ eine neue Person anlegen." +
                    Environment.NewLine + Environment.NewLine +
                    "Wollen Sie wirklich die Stammdaten dieser Person korrigieren?", DialogResults.YesNo, null,
                    DialogResult.Cancel, DialogResult.No) == DialogResult.Yes)
                LockData = false;
        }
    }
}
