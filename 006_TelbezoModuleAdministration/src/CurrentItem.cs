/*
 * Holds one row of a subject list: a fixed subject id, plus a name and a selection flag that a
 * bound view can change. PropertyChanged is raised only when a value really changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Telbezo.Data;
using Telbezo.Data.Adm;


namespace Telbezo.Module.Administration
{
    #region CurrentItem

    public class CurrentItem : INotifyPropertyChanged
    {
        #region Basic

        public CurrentItem(Uid subjectId, string? name = null)
        {
            // A null name is stored as the empty string, so Name never returns null. The Name
            // setter follows the same rule, so setting null on an item whose name is already empty
            // raises no notification.
            _name = name ?? string.Empty;

            SubjectId = subjectId;
        }

        public Uid SubjectId { get; }

        #endregion

        #region Property Name

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                if (_name != (value ?? string.Empty))
                {
                    _name = value ?? string.Empty;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Property IsSelected

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The equality check stops redundant notifications when a list control writes the
                // same selection state back.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged-Implementierung

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// This is virtual so derived items can raise notifications for dependent properties.
        /// CallerMemberName fills in the caller's name, e.g. "Name" when called from the Name
        /// setter.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion
    }

    #endregion
}
