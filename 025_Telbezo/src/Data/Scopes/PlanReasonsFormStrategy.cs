/*
 * Resolves the forms to show for a batch of plan reasons. One query fetches the form references of
 * all reasons; per reason these are grouped by object id. For each object only the newest
 * reference by DateFrom, taken across all reasons, is used, and only if it belongs to this reason.
 * Its view model is created through FormLocatorsContainer and stored with the reference.
 * Aggregated forms that still report missing parts are filled from up to four older versions in
 * the batch result. If parts are still missing, up to four more versions come from a separate
 * query for that object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Telbezo.Common;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.References;
using Telbezo.Data.Forms;

namespace Telbezo.Data.Scopes;

public class PlanReasonsFormStrategy
{
    private readonly ICmdQryEngine _engine;

    public PlanReasonsFormStrategy(ICmdQryEngine engine)
    {
        this._engine = engine;
    }

    public async Task<PlanReasonFormContainer> Resolve(Uid reasonId)
    {
        // Single-id form: resolves a one-element batch and returns that reason's container.
        return (await this.Resolve(new[] { reasonId }))[reasonId];
    }

    public async Task<Dictionary<Uid, PlanReasonFormContainer>> Resolve(IEnumerable<Uid> reasonIds)
    {
        // Every requested id gets a container, so reasons without references yield an empty one;
        // ToDictionary throws on duplicate ids.
        var result = reasonIds.ToDictionary(x => x, _ => new PlanReasonFormContainer());

        var query = new GetFormReferencesOfReasonsQuery();
        query.ReasonIds.AddRange(reasonIds);

        var refResults = await _engine.QueryEx(query);
            
        foreach (var reasonId in reasonIds)
        {
            var fl = FormLocatorsContainer.Instance;

            var queryResultsOfReason = refResults.Where(x => x.ReasonId == reasonId);
            // Ordering by ObjectId fixes the order in which forms are added to the container.
            var groupByObjectIdOrdered = queryResultsOfReason.OrderBy(x => x.ObjectId).GroupBy(x => x.ObjectId);

            foreach (var formsOfObjectId in groupByObjectIdOrdered)
            {
                // Searches the whole batch result, not just this reason's rows, so a newer version
                // filed under another reason for the same object takes precedence.
                var formEnumerable = refResults.Where(x => x.ObjectId == formsOfObjectId.Key)
                    .OrderByDescending(x => x.FormContainerTuple.Reference.DateFrom)
                    .Select(x => (ReasonId: x.ReasonId, Reference: x.FormContainerTuple.Reference,
                        Container: x.FormContainerTuple.Container));

                // The group has at least one row with this ObjectId, so this is never the default
                // tuple.
                var (id, reference, container) = formEnumerable.FirstOrDefault();

                // When the newest version belongs to another reason, this object is skipped for
                // this reason.
                if (id != reasonId)
                {
                    continue;
                }

                var formContext0 = FormContext.Start
                    .AddFormReference(reference)
                    .AddObjectId(formsOfObjectId.Key)
                    .AddReasonId(reasonId);

                var formTuple0 = await fl.Create(formContext0, container); 
                result[reasonId].FormVMs.Add(formTuple0.Item1);
                result[reasonId].FormReferences.Add(reference);

                if (formTuple0.Item1 is IFormVMAgg formVMAgg)
                {
                    int ii = 0;
                    // ii counts positions after the newest version, so Skip(1) to Skip(4) tries at
                    // most four older versions. These may belong to any reason, since the tuple's
                    // reason is ignored. A missing position yields a default tuple with a null
                    // container and ends the loop.
                    while (formVMAgg.IsMissing() && ii < 4)
                    {
                        var (_, neededReference, neededContainer) = formEnumerable.Skip(++ii).FirstOrDefault();

                        if (neededContainer == null)
                        {
                            break;
                        }

                        var formContext1 = FormContext.Start
                            .AddFormReference(neededReference)
                            .AddObjectId(formsOfObjectId.Key)
                            .AddReasonId(reasonId);

                        var formVMTuple = await fl.Create(formContext1, neededContainer);

                        // Each older version's view model is merged into the newest one under the
                        // reference's SubjectTextId.
                        formVMAgg.ApplyAgg(neededReference.SubjectTextId, (IFormVMAgg)formVMTuple.Item1);
                    }

                    // Still incomplete: all references of this object are queried directly and the
                    // same four-step search repeats. It again starts at position 1 of the new
                    // list, skipping its newest entry.
                    if (formVMAgg.IsMissing())
                    {
                        var query2 = new GetFormReferencesOfObjectIdQuery() { ObjectId = formsOfObjectId.Key };

                        var refResults2 = await _engine.QueryEx(query2);

                        formEnumerable = refResults2.OrderByDescending(x => x.FormContainerTuple.Reference.DateFrom)
                            .Select(x => (ReasonId: x.ReasonId, Reference: x.FormContainerTuple.Reference,
                                Container: x.FormContainerTuple.Container));

                        int iii = 0;
                        while (formVMAgg.IsMissing() && iii < 4)
                        {
                            var (_, neededReference, neededContainer) = formEnumerable.Skip(++iii).FirstOrDefault();

                            if (neededContainer == null)
                            {
                                break;
                            }

                            var formContext1 = FormContext.Start
                                .AddFormReference(neededReference)
                                .AddObjectId(formsOfObjectId.Key)
                                .AddReasonId(reasonId);

                            var formVMTuple = await fl.Create(formContext1, neededContainer);

                            formVMAgg.ApplyAgg(neededReference.SubjectTextId, (IFormVMAgg)formVMTuple.Item1);
                        }
                    }
                }
            }
        }

        // Holds one container per requested reason, possibly empty.
        return result;
    }
}
