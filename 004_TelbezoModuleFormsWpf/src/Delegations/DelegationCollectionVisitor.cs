/*
 * Forms collection visitor for delegation forms: it takes the form type and name from Delegation
 * and adds a permission check on top of the base visit check.
 */
using System;
using System.Threading.Tasks;

using Telbezo.Common.Session;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Forms;
using Telbezo.Data.Forms.Delegations;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Module.Forms.Wpf.Delegations
{
    public class DelegationCollectionVisitor : FormCollectionVisitor<Delegation>
    {
        /// <summary>
        /// Supplies the permission check in CanVisit and is not passed to the base class.
        /// </summary>
        private readonly IContextPolicyClient _contextPolicyClient;
        
        public DelegationCollectionVisitor(
            ICmdQryEngine engine,
            IDialogManager dialogManager,
            IAuthenticationContext authenticationContext,
            IContextPolicyClient policyClient) : base(engine, dialogManager, authenticationContext)
        {
            _contextPolicyClient = policyClient;
        }

        public override DateTime? FormReferenceDateFromLowerLimit => null;

        public override int FormType => Delegation.FormType;

        public override string Name => Delegation.Name;

        public override async Task<bool> CanVisit(IFormsCollection formsCollection)
        {
            // The base check runs first, and if it refuses, the policy client is never asked.
            var baseCanVisit = await base.CanVisit(formsCollection);
            if (!baseCanVisit)
            {
                return false;
            }
            // Visiting is allowed only when the policy client grants the CreateDelegation
            // permission.
            var permitted = await _contextPolicyClient.HasPermission(Permissions.CreateDelegation);
            return permitted;
        }
    }
}
