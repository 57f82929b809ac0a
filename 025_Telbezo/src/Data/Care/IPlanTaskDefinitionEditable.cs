/*
 * Makes the plan task fields writable by redeclaring them with setters. StandardTaskId and
 * DataCollection stay read-only through the base interface.
 */
namespace Telbezo.Data.Care;

public interface IPlanTaskDefinitionEditable : IPlanTaskDefinition
{
    new string Interval { get; set; }

    new string Timing { get; set; }

    new LocalDate From { get; set; }

    new LocalDate To { get; set; }

    new string Keyword { get; set; }

    new string Note { get; set; }

    new int Sort { get; set; }
}
