namespace Telbezo.Data.Cqrs.SbXxx;

/// <summary>
/// The level of a branch entry that FindSubjectsOfSbxxxAtLevel searches; it travels as its number.
/// </summary>
public enum SBEntryLevel
{
    MainEntry = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Fach = 4,
    EntryString = 5,
    Subject = 6,
}
