/*
 * Collects, for one plan reason, the form view models and their form references in matching order.
 */
using System.Collections.Generic;

using Telbezo.Data.Forms;

namespace Telbezo.Data.Scopes;

public class PlanReasonFormContainer
{
	public List<IFormVM> FormVMs { get; } = new List<IFormVM>();
        
	public List<FormReference> FormReferences { get; } = new List<FormReference>();
}
