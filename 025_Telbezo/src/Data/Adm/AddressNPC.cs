/*
 * Wraps an Address entity so bindings can observe edits to it. Each string property reads and
 * writes straight through to the wrapped entity, and raises PropertyChanged only when the new
 * value differs by ordinal comparison. Id and SubjectId are read-only pass-throughs. Changes made
 * on the entity directly, bypassing this wrapper, raise no notification.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Telbezo.Data.Adm;

public class AddressNPC: INotifyPropertyChanged
{
    #region INotifyPropertyChanged interface implementation

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName fills in the calling setter's name, e.g. "City" from the City setter, so
    /// setters pass no argument.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        // The null-conditional call skips raising when nothing is subscribed.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    public AddressNPC(Address address)
    {
        Entity = address;
    }

    /// <summary>
    /// Get-only, so the wrapper stays tied to the one Address given at construction, and setters
    /// change that object in place.
    /// </summary>
    public Address Entity { get; }

    public Uid Id => Entity.Id;

    public Uid SubjectId => Entity.SubjectId;

    public string City
    {
        get => Entity.City;
        set
        {
            // Ordinal comparison treats a case-only edit such as "paris" to "Paris" as a change,
            // while assigning an identical string neither writes nor notifies.
            if (!String.Equals(City, value, StringComparison.Ordinal))
            {
                // A null assignment is stored as an empty string on the entity.
                Entity.City = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }

    public string Country
    {
        get => Entity.Country;
        set
        {
            if (!String.Equals(Country, value, StringComparison.Ordinal))
            {
                Entity.Country = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }

    public string Line1
    {
        get => Entity.Line1;
        set
        {
            if (!String.Equals(Line1, value, StringComparison.Ordinal))
            {
                Entity.Line1 = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }

    public string EMail
    {
        get => Entity.EMail;
        set
        {
            if (!String.Equals(EMail, value, StringComparison.Ordinal))
            {
                Entity.EMail = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }

    public string Phone1
    {
        get => Entity.Phone1;
        set
        {
            if (!String.Equals(Phone1, value, StringComparison.Ordinal))
            {
                Entity.Phone1 = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }

    public string Phone2
    {
        get => Entity.Phone2;
        set
        {
            if (!String.Equals(Phone2, value, StringComparison.Ordinal))
            {
                Entity.Phone2 = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }

    public string Postcode 
    {
        get => Entity.Postcode;
        set 
        {
            // No trimming happens, so " 1234" and "1234" count as different values and notify.
            if (!String.Equals(Postcode, value, StringComparison.Ordinal))
            {
                Entity.Postcode = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }

    public string Street 
    {
        get => Entity.Street;
        set 
        {
            if (!String.Equals(Street, value, StringComparison.Ordinal))
            {
                Entity.Street = value ?? String.Empty;
                OnPropertyChanged();
            }
        }
    }
}
