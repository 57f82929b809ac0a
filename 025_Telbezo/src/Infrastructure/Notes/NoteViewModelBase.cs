/*
 * Represents one note for binding: it holds the note, its display data and its visibility, and
 * raises PropertyChanged as each changes. Display data is loaded lazily, because the first read of
 * Data hands this instance to the filler's Kick. Edit, drop and comment requests go to the edit
 * strategy, and afterwards the filler's Fill is awaited for this instance alone. Visibility
 * changes go to the visibility strategy only after listeners have been told.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telbezo.Data;
using Telbezo.Data.Notes;

namespace Telbezo.Infrastructure.Notes
{
    public class NoteViewModelBase : INotifyPropertyChanged
    {
        private readonly NoteViewModelDataFiller _noteViewModelDataFiller;
        private readonly NoteViewModelVisibilityChangedStrategy _noteViewModelVisibilityChangedStrategy;
        private readonly Action<Uid> _onDropped;
        private NoteViewModelDataFiller.Data _data;
        /// <summary>
        /// Set on the first read of Data, even when there is no filler, so Kick runs at most once
        /// per instance.
        /// </summary>
        private bool _kicked;
        private bool _isVisible;
        private Note _note;

        public NoteViewModelBase(Uid id, NoteViewModelDataFiller filler, INoteEditStrategy noteEditStrategy, NoteViewModelVisibilityChangedStrategy noteViewModelVisibilityChangedStrategy, Action<Uid> onDropped)
        {
            _noteViewModelDataFiller = filler;
            _noteViewModelVisibilityChangedStrategy = noteViewModelVisibilityChangedStrategy;
            _onDropped = onDropped;
            NoteEditStrategy = noteEditStrategy;

            Id = id;
        }

        /// <summary>
        /// Without filler, edit strategy or visibility strategy: the caller fills the data itself
        /// (the web notes page).
        /// </summary>
        public NoteViewModelBase(Uid id) : this(id, null, null, null, null)
        {
        }

        public INoteEditStrategy NoteEditStrategy { get; }

        public Uid Id { get; }

        public Note Note
        {
            get => _note;
            set
            {
                // Equals gives reference equality unless Note overrides it, so assigning the same
                // instance raises nothing.
                if (Equals(_note, value))
                {
                    return;
                }
                _note = value;
                OnPropertyChanged();
            }
        }

        public NoteViewModelDataFiller.Data Data
        {
            get
            {
                if (!_kicked)
                {
                    // The flag is set before Kick, so if Kick reads Data back, that read returns
                    // the current value without kicking again.
                    _kicked = true;
                    _noteViewModelDataFiller?.Kick(this);
                }
                return _data;
            }
            internal set
            {
                if (Equals(_data, value))
                {
                    return;
                }
                _data = value;
                OnPropertyChanged();
            }
        }

        public void SetDataValue(Func<NoteViewModelDataFiller.Data> getData)
        {
            // Unlike the setter, this skips the equality check and always raises a change for
            // Data. A null delegate clears the data.
            _data = getData?.Invoke();
            OnPropertyChanged(nameof(Data));
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged();
                    // Runs only on a real change, after PropertyChanged, so the strategy sees
                    // IsVisible already updated.
                    _noteViewModelVisibilityChangedStrategy?.OnIsVisibleChanged(this, value);
                }
            }
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        public async Task EditNote()
        {
            // Instances built with only an id have no strategy, so all three actions do nothing
            // for them.
            if (NoteEditStrategy == null)
            {
                return;
            }
            await NoteEditStrategy.Edit(Id);
            // Clearing Note raises a change before the refill, so bindings drop the old note
            // first.
            Note = null;
            // Fill receives a one-element collection holding this instance.
            await _noteViewModelDataFiller.Fill([this]);
        }
        
        public async Task DropNote()
        {
            if (NoteEditStrategy == null)
            {
                return;
            }
            await NoteEditStrategy.Drop(Id);
            await _noteViewModelDataFiller.Fill([this]);
            // Called only after the refill has completed, with the id of the dropped note.
            _onDropped?.Invoke(Id);
        }
        
        public async Task AddComment()
        {
            if (NoteEditStrategy == null)
            {
                return;
            }
            await NoteEditStrategy.AddComment(Id);
            Note = null;
            await _noteViewModelDataFiller.Fill([this]);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
