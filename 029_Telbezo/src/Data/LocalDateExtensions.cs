using LocalDate = Telbezo.Data.LocalDate;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Telbezo.Data;

/// <summary>
/// Klasa za ekstenzije lokalnog datuma
/// </summary>
public static class LocalDateExtensions
{
    /// <summary>
    /// Vraća datum u obliku <see cref="DateTime"/>
    /// </summary>
    public static DateTime? ToDateTimeEx(this LocalDate date)
    {
        // A null date gives null instead of calling ToDateTime on it.
        return date != null ? date.ToDateTime() : null;
    }

    /// <summary>
    /// Vraća datum u obliku <see cref="DateTime"/>
    /// </summary>
    public static DateTime ToDateTimeEx2(this LocalDate date)
    {
        var dt = date.ToDateTimeEx();
        // An empty date becomes DateTime.MinValue rather than null, so callers cannot tell an
        // empty date from a real DateTime.MinValue.
        return dt.HasValue ? dt.Value : DateTime.MinValue;
    }
    
    /// <summary>
    /// Vraća datum u obliku <see cref="LocalDate"/>
    /// </summary>
    public static LocalDate? ToLocalDateEx(this DateTime? date)
    {
        return date != null ? new LocalDate(date.Value) : null;
    }

    /// <summary>
    /// Vraća datum u obliku <see cref="LocalDate"/>
    /// </summary>
    public static LocalDate ToLocalDateEx(this DateTime date)
    {
        return new LocalDate(date);
    }

    /// <summary>
    /// Usporeduje datum s datumom
    /// </summary>
    /// <param name="date"></param>
    /// <param name="date2"></param>
    /// <returns>true/false</returns>
    public static bool EqualsEx(this LocalDate date, DateTime date2)
    {
        // date2 is first turned into a LocalDate, so both sides are compared as LocalDate values
        // with that type's == operator.
        return date == date2.ToLocalDateEx();
    }
    
    /// <summary>
    /// Usporeduje datum s datumom
    /// </summary>
    /// <param name="date"></param>
    /// <param name="date2"></param>
    /// <returns>true/false</returns>
    public static bool EqualsEx(this LocalDate date, DateTime? date2)
    {
        // A null date2 converts to a null LocalDate, so the result is whatever == gives when the
        // right side is null.
        return date == date2.ToLocalDateEx();
    }
}
