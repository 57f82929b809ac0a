/*
 * Wraps a Name for binding. Its properties read from and write to the wrapped Entity and raise
 * this wrapper's own PropertyChanged. The wrapper never subscribes to Entity's event, so changes
 * made directly on Entity do not reach its listeners. Labels is not exposed, and Id and SubjectId
 * are read-only.
 */
#nullable disable
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telbezo.Data.Adm;

public class NameNPC : INotifyPropertyChanged
{
    /// <summary>
    /// Entity is set only here; no other member in this class replaces it.
    /// </summary>
    public NameNPC(Name name)
    {
        Entity = name;
    }

    public Name Entity { get; private set; }

    #region Properties
    /// <summary>
    /// Read-only pass-throughs that raise no events, even when Entity's ids change.
    /// </summary>
    public Uid Id => Entity.Id;

    public Uid SubjectId => Entity.SubjectId;

    public string Name1
    {
        get { return Entity.Name1; }
        set
        {
            // Compares against the current Entity value, so re-assigning an equal string raises
            // nothing. Null is stored as an empty string, which keeps Name's setter from throwing
            // ArgumentNullException.
            if (!string.Equals(Name1, value, System.StringComparison.Ordinal))
            {
                Entity.Name1 = value ?? string.Empty;
                // Entity's own setter has already raised its PropertyChanged for the same change
                // on the Name object.
                OnPropertyChanged(nameof(Name1));
            }
        }
    }

    public string Name2
    {
        get { return Entity.Name2; }
        set
        {
            if (!string.Equals(Name2, value, System.StringComparison.Ordinal))
            {
                Entity.Name2 = value ?? string.Empty;
                OnPropertyChanged(nameof(Name2));
            }
        }
    }

    public string Initial
    {
        get { return Entity.Initial; }
        set
        {
            if (!string.Equals(Initial, value, System.StringComparison.Ordinal))
            {
                Entity.Initial = value ?? string.Empty;
                OnPropertyChanged(nameof(Initial));
            }
        }
    }

    public string Gender
    {
        get { return Entity.Gender; }
        set
        {
            if (!string.Equals(Gender, value, System.StringComparison.Ordinal))
            {
                Entity.Gender = value ?? string.Empty;
                OnPropertyChanged(nameof(Gender));
            }
        }
    }
    
    public string Prefix
    {
        get { return Entity.Prefix; }
        set
        {
            if (!string.Equals(Prefix, value, System.StringComparison.Ordinal))
            {
                Entity.Prefix = value ?? string.Empty;
                OnPropertyChanged(nameof(Prefix));
            }
        }
    }

    public string Title
    {
        get { return Entity.Title; }
        set
        {
            if (!string.Equals(Title, value, System.StringComparison.Ordinal))
            {
                Entity.Title = value ?? string.Empty;
                OnPropertyChanged(nameof(Title));
            }
        }
    }

    public string Notes
    {
        get { return Entity.Notes; }
        set
        {
            if (!string.Equals(Notes, value, System.StringComparison.Ordinal))
            {
                Entity.Notes = value ?? string.Empty;
                OnPropertyChanged(nameof(Notes));
            }
        }
    }

    public string NamePostfix
    {
        get { return Entity.NamePostfix; }
        set
        {
            if (!string.Equals(NamePostfix, value, System.StringComparison.Ordinal))
            {
                Entity.NamePostfix = value ?? string.Empty;
                OnPropertyChanged(nameof(NamePostfix));
            }
        }
    }
    #endregion
    #region NotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Protected, so derived wrappers can raise notifications for properties they add.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion

}
