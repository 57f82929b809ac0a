/*
 * Copies a shared "_T" value into a message whose "_T" entry exists but is empty, taking it from
 * the messages held by signing schedule containers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Care;
using Telbezo.Data.Care.Signing;
using Serilog;

namespace Telbezo.Infrastructure.Care.Documentation
{
	public class TimeDocumentationMessageInitializer
		: IDocumentationMessageInitializer
	{
		public Task Initialize(ITelbezoPrincipal principal, IDocumentationMessage m, IEnumerable<IDocumentationMessageProvider> c)
		{
			if (m is IDocumentationMessageWithDataCollection mc)
			{
				// An absent key or a null collection leaves the message unchanged; no entry is
				// added.
				if ((mc.DataCollection?.ContainsKey("_T") ?? false) && string.IsNullOrEmpty(mc.DataCollection["_T"]))
				{
					var times = c.OfType<SigningScheduleMessageContainer>()
						.Select(x => x.Message)
						.OfType<IDocumentationMessageWithDataCollection>()
						.SelectMany(x => x.DataCollection)
						.Where(x => x.Key == "_T")
						.Select(x => x.Value)
						.Where(x => !string.IsNullOrEmpty(x))
						.Select(x => x)
						.GroupBy(x => x)
						.Select(x => x.Key)
						.ToArray();
					// Only a single distinct non-empty value is adopted: values "a","a" set "a",
					// while "a","b" leave the entry empty.
					if (times.Length == 1)
						mc.DataCollection["_T"] = times[0];
				}
			}
			return Task.CompletedTask;
		}
	}
}
