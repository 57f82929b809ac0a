/*
 * Adds behaviour to generated message types: a groups entry converts to a subject group, and an
 * identification normalizes its identity to a zero-padded number and exposes it as a search index.
 */
using System.Collections.Generic;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Data.Org
{
    public sealed partial class GroupsEntry : global::Google.Protobuf.IMessage<GroupsEntry>
    {

        public SubjectGroup AsGroup() => SubjectGroup.Create(GroupId, From, To);

    }

    public sealed partial class Identification : IDataObject, IWithIndexes, IWithClean
    {
        public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Identification, null);

        public void Clean()
        {
            if (!string.IsNullOrEmpty(Identity))
            {
                string cleaned = string.Empty;

                // Parsable text is padded to at least six digits, e.g. "42" becomes "000042",
                // while text that does not parse as an int leaves Identity empty.
                if (int.TryParse(identity_, out int val))
                {
                    cleaned = val.ToString("D6");
                }

                this.Identity = cleaned;
            }
        }

        public IEnumerable<SubjectIndex> GetIndexes()
        {
            // Yields exactly one index, and a null identity is indexed as an empty string.
            yield return new SubjectIndex(SubjectIndexTypes.Identity, this.Identity ?? string.Empty);
        }

    }
}
