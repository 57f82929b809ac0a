/*
 * Models engagement contexts as values with an integer id, a name and a set of standard task ids,
 * plus a static lookup of the known contexts keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Data.Cqrs.Engagements
{
    public class EngagementContext : IEquatable<EngagementContext>
    {
        public EngagementContext(int id, string name, IEnumerable<Guid> standardTaskIds)
        {
            Id = id;
            Name = name ?? string.Empty;
            // A null name becomes empty and null ids become an empty array; ToArray copies the
            // sequence, so later changes by the caller don't show here.
            StandardTaskIds = standardTaskIds?.ToArray() ?? Array.Empty<Guid>();
        }

        public int Id { get; }
        public string Name { get; }
        public Guid[] StandardTaskIds { get; }

        public bool Equals(EngagementContext other)
        {
            // Task ids don't affect equality or the hash; when other is null, other?.Id is null,
            // so this returns false before other.Name is read.
            return Id == other?.Id && Name == other.Name;
        }

        public override int GetHashCode()
        {
            return (Id, Name).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EngagementContext);
        }

        public static bool operator ==(EngagementContext left, EngagementContext right)
        {
            // Static object.Equals counts two nulls as equal and one null as unequal, otherwise
            // calling the override.
            return Equals(left, right);
        }

        public static bool operator !=(EngagementContext left, EngagementContext right)
        {
            return !Equals(left, right);
        }
    }

    public static class EngagementContexts
    {
        public static int Ohne = 0;
        public static int Hausbesuch = 1;

        /// <summary>
        /// Keys equal each context's Id; Ohne has no entry, so indexing with it throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, EngagementContext> All = new Dictionary<int, EngagementContext>()
        {
            { Hausbesuch, new(
                Hausbesuch,
                "Hausbesuch",
                [
                    Guid.Parse("B3576DB5-DD1B-486F-96CC-3D54527EBDFF"),
                    Guid.Parse("23704A29-1AA5-450B-878E-B5EFD6BA8460"),
                    Guid.Parse("655420C8-05DD-4273-A7DE-D1A386170ECA"),
                    Guid.Parse("22069762-8D94-4269-B02B-0200A8395EB3"),
                    Guid.Parse("FA597626-46B6-4058-90B7-3F5CA86118BF"),
                    Guid.Parse("23EAC1B3-ACC5-4D45-9B20-88663A479CC0"),
                    Guid.Parse("251529D6-9B03-4C86-A8D2-BD820198FBF1"),
                ])
            },
        };
    }
}
