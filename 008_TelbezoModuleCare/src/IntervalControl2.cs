/*
 * Extends IntervalControl with a Groups list. When Groups is non-empty, a "wie 'x'" choice is put
 * first in the dropdown, and Choices is rebuilt each time Groups changes. After an interval parses
 * to a like-group incrementor, its Group is forced into Groups, falling back to the first group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telbezo.Common.Interval;

namespace Telbezo.Module.Care
{
	public class IntervalControl2: IntervalControl
	{
		public IEnumerable<string>? Groups
		{
			get { return (IEnumerable<string>?)GetValue(GroupsProperty); }
			set { SetValue(GroupsProperty, value); }
		}

		protected override IEnumerable<string> GetChoices()
		{
			var list = base.GetChoices().ToList();

			if ( Groups != null &&
			     Groups.Any() )
			{
				list.Insert(0, "wie 'x'");
			}

			return list;
		}

		/// <summary>
		/// Rebuilds the choice list immediately, instead of waiting for the next template
		/// application.
		/// </summary>
		static void OnGroupsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var view = (IntervalControl2)d;
			view.Choices = view.GetChoices();
		}

		protected override void OnIntervalChanged()
		{
			base.OnIntervalChanged();

			if ( Incrementor is IntervalIncrementorLikeGroup incrementor &&
			     Groups != null )
			{
				// A group that is missing or not in the list is replaced with the first group, or
				// with null when Groups is empty.
				if ( string.IsNullOrEmpty(incrementor.Group) ||
				     !Groups.Contains(incrementor.Group) )
				{
					incrementor.Group = Groups.FirstOrDefault();
				}
			}
		}

		public static readonly DependencyProperty GroupsProperty = DependencyProperty.Register(
			"Groups", typeof(IEnumerable<string>), typeof(IntervalControl2),
			new PropertyMetadata(null, OnGroupsChanged));
	}
}
