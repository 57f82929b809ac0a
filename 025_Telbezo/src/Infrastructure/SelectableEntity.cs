/*
 * Wraps a fixed entity with a bindable selection flag. IsSelected raises PropertyChanged only when
 * its value actually flips, so setting the same value again notifies nobody.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telbezo.Infrastructure
{
    public class SelectableEntity<T> : INotifyPropertyChanged
    {
        private bool _isSelected;

        public SelectableEntity(T entity)
        {
            Entity = entity;
        }

        public bool IsSelected { get => _isSelected; set
        {
            if (_isSelected == value)
            {
                return;
            }
            if (_isSelected != value)
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        } }

        public T Entity { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
