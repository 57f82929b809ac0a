/*
 * The three subject text history modes: diff, previous and afterwards.
 */
namespace Telbezo.Infrastructure.History;
public enum SubjectTextHistoryModes
{
  Diff,
  Previous,
  Afterwards
}
