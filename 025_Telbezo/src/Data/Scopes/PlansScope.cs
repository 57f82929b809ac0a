/*
 * Builds a fresh PlansDataScope for each subject selection and passes along whether the current
 * context may edit care plans.
 */
using Telbezo.Common;
using Telbezo.Common.Session;

namespace Telbezo.Data.Scopes
{
	public class PlansScope
	{
		private readonly Func<PlansDataScope> _plansDataScopeFactory;
		private readonly IContextPolicyClient _policyClient;

		public PlansScope( Func<PlansDataScope> plansDataScopeFactory, IContextPolicyClient policyClient )
		{
			_plansDataScopeFactory = plansDataScopeFactory;
			_policyClient = policyClient;
		}

		public string Name => PlansDataScope?.Name;
		public PlansDataScope PlansDataScope { get; private set; }

		public Uid SubjectId { get; private set; }

		public async Task SetSubjectId( Uid subjectId, LocalDate date )
		{
			SubjectId = subjectId;

			// With an empty id or no factory only SubjectId changes; the earlier PlansDataScope,
			// and the Name read from it, stay as they were.
			if ( !subjectId.IsNullOrEmpty() && this._plansDataScopeFactory != null )
			{
				PlansDataScope = this._plansDataScopeFactory.Invoke();
				bool canEdit = false;
				// Editing stays off unless a policy client is present and grants CarePlanEdit.
				if ( this._policyClient != null )
				{
					canEdit = await this._policyClient.HasPermission( Permissions.CarePlanEdit );
				}

				await PlansDataScope.SetSubjectId( subjectId, date, canEdit );
			}
		}
	}
}
