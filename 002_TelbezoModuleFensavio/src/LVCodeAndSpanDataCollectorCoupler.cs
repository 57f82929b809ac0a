/*
 * Attaches an LVCodeControl as feedback to a span collector. The control's Span is bound one way
 * to the collector, and its Code is bound to the Value of the first DCHKP collector, or of the
 * first DCHKPDefinition collector when there is no DCHKP. If neither type is among the collectors,
 * nothing is attached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Documentation;
using Telbezo.Module.Care;

namespace Telbezo.Module.Fensavio
{
	public class LVCodeAndSpanDataCollectorCoupler : IDataCollectorsCoupler<DCSpan>, IDataCollectorsCoupler
	{
		public void Couple(DCSpan collector, IEnumerable<IDataCollector> collectors)
		{
			// The cast to object lets the null-coalescing operator choose between two unrelated
			// collector types.
			object desCollector = (object)collectors.OfType<DCHKP>().FirstOrDefault() ?? collectors.OfType<DCHKPDefinition>().FirstOrDefault();
			if (desCollector != null)
			{
				LVCodeControl lvCodeControl = new LVCodeControl();
				BindingOperations.SetBinding(lvCodeControl, LVCodeControl.SpanProperty, new Binding("Span")
				{
					Mode = BindingMode.OneWay,
					Source = collector
				});
				BindingOperations.SetBinding(lvCodeControl, LVCodeControl.CodeProperty, new Binding("Value")
				{
					Mode = BindingMode.OneWay,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
					Source = desCollector
				});
				collector.FeedbackControl = lvCodeControl;
			}
		}

		void IDataCollectorsCoupler.Couple(object collector, IEnumerable<IDataCollector> collectors)
		{
			// The non-generic entry point forwards through an as-cast.
			Couple(collector as DCSpan, collectors);
		}
	}
}
