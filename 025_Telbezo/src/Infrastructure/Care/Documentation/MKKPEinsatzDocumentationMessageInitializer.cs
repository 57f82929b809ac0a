/*
 * Sets the "MK" data-collection entry of done-signing messages whose keyword starts with "MKKP". A
 * missing or empty value is computed by the rating service, and an existing one is passed through
 * the code cleaner. The work is synchronous, so a completed task is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Care.Signing;
using Telbezo.Data.LVCode.MKKP;
using Serilog;
namespace Telbezo.Infrastructure.Care.Documentation
{
	public class MKKPEinsatzDocumentationMessageInitializer
		: IDocumentationMessageInitializer
	{
		private readonly Lazy<MKKPEinsatzRatingService> _ratingService;

		public MKKPEinsatzDocumentationMessageInitializer(Lazy<MKKPEinsatzRatingService> ratingService)
		{
			_ratingService = ratingService;
		}

		public Task Initialize(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> c)
		{
			if (m is not SigningMessageSetDone setDoneMsg)
				return Task.CompletedTask;
			var keyword = setDoneMsg.GetKeyword();
			if (keyword.StartsWith("MKKP"))
			{
				if (!setDoneMsg.DataCollection.ContainsKey("MK"))
					setDoneMsg.DataCollection.Add("MK", string.Empty);
				if (string.IsNullOrEmpty(setDoneMsg.DataCollection["MK"]))
				{
					// Only schedule items dated on the message's calendar day and signed Done feed
					// the code; time of day is ignored.
					var code = _ratingService.Value.GetCode(keyword, c.OfType<IScheduleItem>().Where(x => x.Date.Date == setDoneMsg.GetDate().Date && x.SignCode == Telbezo.Data.Care.SignCode.Done));
					setDoneMsg.DataCollection["MK"] = code;
				}
				else
				{
					var code = new MKKPLogic().CleanCode(setDoneMsg.DataCollection["MK"]);
					setDoneMsg.DataCollection["MK"] = code;
				}
			}
			return Task.CompletedTask;
		}
	}
}
