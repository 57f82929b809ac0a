/*
 * Declares the data-collector contracts. A factory builds an array of collectors for a date from a
 * string dictionary, and each collector sets the value under a key for a date. A coupler attaches
 * collectors to some target object. IScheduleItem describes a dated, timed entry with a keyword, a
 * sign code and a cause.
 */
using System;
using System.Collections.Generic;
using Telbezo.Data;

namespace Telbezo.Infrastructure.Care.Documentation;

public static class DataCollectorFactoryName
{
    public const string Std = "Std";
    public const string Definition = "Definition";
}

public interface IDataCollector
{
    void SetValue(IDictionary<string, string> dataCollection, string key, LocalDate date);
}

public interface IDataCollectorFactory
{
    IDataCollector[] Create(LocalDate date, IDictionary<string, string> dataCollection);
}

public interface IDataCollectorsCoupler
{
    void Couple(object collector, IEnumerable<IDataCollector> collectors);
}

/// <summary>
/// The generic variant still inherits the object overload, so implementers must provide both Couple
/// methods.
/// </summary>
public interface IDataCollectorsCoupler<T> : IDataCollectorsCoupler
{
    void Couple(T collector, IEnumerable<IDataCollector> collectors);
}

public interface IScheduleItem
{
    string Keyword { get; }
    LocalDate Date { get; }
    TimeSpan Span { get; }
    Telbezo.Data.Care.SignCode SignCode { get; }
    Telbezo.Data.Care.Cause Cause { get; }
}

/// <summary>
/// A data collector that comes from a definition (looked up by name) rather than from the standards.
/// </summary>
public interface IDataCollectorDefinition : IDataCollector
{
}
