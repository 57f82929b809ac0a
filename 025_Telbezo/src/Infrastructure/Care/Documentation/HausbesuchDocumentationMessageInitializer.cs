/*
 * For done-signing messages whose keyword the rating service classes as Hausbesuch, ensures the
 * "LP" entry exists, then either computes its code or cleans the value already there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.LVCode.HKP;
using Serilog;
namespace Telbezo.Infrastructure.Care.Documentation
{
	public class HausbesuchDocumentationMessageInitializer
		: IDocumentationMessageInitializer
	{
		/// <summary>
		/// Lazy, so the rating service is only resolved when an empty "LP" value needs a computed
		/// code.
		/// </summary>
		private readonly Lazy<HausbesuchRatingService> _hausbesuchRatingService;

		public HausbesuchDocumentationMessageInitializer(Lazy<HausbesuchRatingService> hausbesuchRatingService)
		{
			_hausbesuchRatingService = hausbesuchRatingService;
		}

		public async Task Initialize(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> c)
		{
			if (m is not SigningMessageSetDone setDoneMsg)
				return;

			if (HausbesuchRatingService.IsHausbesuch(setDoneMsg.GetKeyword()))
			{
				// Adding an empty entry first lets the indexer below read "LP" without a
				// missing-key error and sends it to the computing branch.
				if (!setDoneMsg.DataCollection.ContainsKey("LP"))
					setDoneMsg.DataCollection.Add("LP", string.Empty);
				if (string.IsNullOrEmpty(setDoneMsg.DataCollection["LP"]))
				{
					var code = await _hausbesuchRatingService.Value.InitializeAsync(principal, setDoneMsg, c.OfType<IScheduleItem>());
					setDoneMsg.DataCollection["LP"] = code;
				}
				else
				{
					// The cleaner's flag is false when the principal is in the "Auszubildend"
					// role.
					var code = new HKPLogic(!principal.TdIsInRole("Auszubildend")).CleanCode(setDoneMsg.DataCollection["LP"]);
					setDoneMsg.DataCollection["LP"] = code;
				}
			}
		}
	}
}
