/*
 * Command that carries a definition id and copies the given tasks into its own Tasks collection.
 */
using Autofac;
using FluentValidation;
using System.Collections.Generic;
using Telbezo.Data.Standards;

namespace Telbezo.Data.Cqrs.Standards
{
    public sealed partial class SetStdTasks : ICmd
    {
        public SetStdTasks(Uid definitionId, IEnumerable<StdTask> tasks)
        {
            DefinitionId = definitionId;

            // A null sequence adds no tasks instead of throwing.
            if (tasks != null)
            {
                Tasks.AddRange(tasks);
            }
        }
    }

}
