namespace Telbezo.Data.Cqrs.Statistics;

// The Cqrs role of protos/cqrs/statistics/statistics.proto.

public sealed partial class StandardTasksStatistics2Query : IQueryMany<StandardTasksStatistics2Result> { }
