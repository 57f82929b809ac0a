using System.Collections.Generic;

namespace Telbezo.Data.Care;

/// <summary>
/// Defines standard plan task fields.
/// </summary>
public interface IPlanTaskDefinition
{
    /// <summary>
    /// The standard task ID, used for reference to linked elements like <see cref="IDiaryTask"/> or standardization.
    /// </summary>
    Uid StandardTaskId { get; }

    /// <summary>
    /// An interval descriptor
    /// </summary>
    string Interval { get; }

    /// <summary>
    /// Some timing description usable for the sequence in a day (early, afternoon).
    /// </summary>
    string Timing { get; }

    /// <summary>The <see cref="ITelbezoDateRange.From"/>.</summary>
    LocalDate From { get; }

    /// <summary>The <see cref="ITelbezoDateRange.To"/>.</summary>
    LocalDate To { get; }

    /// <summary>
    /// A keyword for standardization.
    /// </summary>
    string Keyword { get; }

    /// <summary>
    /// Note to the task for situational information.
    /// </summary>
    string Note { get; }

    /// <summary>
    /// Some arbitrary data to a given key for later evaluation.
    /// </summary>
    IDictionary<string, string> DataCollection { get; }

    /// <summary>
    /// A number to define the sequence of the tasks within one item. If 0, then it's not used to sort.
    /// </summary>
    int Sort { get; }
}
