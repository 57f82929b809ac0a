/*
 * A bindable gallery item for one stored image, holding its bitmap, title, description, date,
 * author, size and delete flags. Each setter passes its backing field and a lambda naming the
 * property to the base class's SetProperty. CompareTo defines the sort order for gallery lists.
 */
using System.Windows.Media.Imaging;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Images
{
    public class ImageGalleryEntry : NotifyPropertyChangedBase2, IComparable<ImageGalleryEntry>
    {
        private string _title;
        private string _description;
        private DateTime? _date;
        private string _entryBy;
        private Uid _entryById;
        private BitmapImage _image;
        private Uid _id;
        private bool _canDelete;
        private bool _isDeleted;
        private double _size;

        public Uid Id
        {
            get => _id;
            set => SetProperty(ref _id, value, () => Id);
        }

        public BitmapImage Image
        {
            get => _image;
            set => SetProperty(ref _image, value, () => Image);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, () => Title);
        }

        public DateTime? Date
        {
            get => _date;
            set => SetProperty(ref _date, value, () => Date);
        }

        public string EntryBy
        {
            get => _entryBy;
            set => SetProperty(ref _entryBy, value, () => EntryBy);
        }

        public Uid EntryById
        {
            get => _entryById;
            set => SetProperty(ref _entryById, value, () => EntryById);
        }

        public bool CanDelete
        {
            get => _canDelete;
            set => SetProperty(ref _canDelete, value, () => CanDelete);
        }

        public bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value, () => IsDeleted);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value, () => Description);
        }

        public double Size
        {
            get => _size;
            set => SetProperty(ref _size, value, () => Size);
        }

        /// <summary>
        /// Orders entries that have an Id before those without one. Among entries with Ids, a later
        /// Date sorts first because the operands are swapped: if this entry's date is later,
        /// other.Date.CompareTo(Date) is negative, so this entry comes first. A null other, or a
        /// missing Date on either side, gives 0.
        /// </summary>
        public int CompareTo(ImageGalleryEntry other)
        {
            if (other == null) return default;
            // Two entries without Ids fall back to comparing titles, with null treated as the
            // empty string.
            if (other.Id == null && Id == null) return (Title ?? string.Empty).CompareTo(other.Title ?? string.Empty);
            if (other.Id == null) return -1;
            if (Id == null) return 1;
            if (Date.HasValue)
            {
                if (other.Date.HasValue)
                {
                    return other.Date.Value.CompareTo(Date.Value);
                }
            }

            return default;
        }
    }
}
