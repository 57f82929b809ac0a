/*
 * Routed event data carrying a selected standard text item and a dictionary of headings, both set
 * only on creation through init accessors.
 */
using System.Collections.Generic;
using System.Windows;

namespace Telbezo.Infrastructure.Controls {
  public class StandardTextSelectedRoutedEventArgs : RoutedEventArgs {
    public StandardTextSelectedRoutedEventArgs() {
    }

    public StandardTextSelectedRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) {
    }

    public StandardTextSelectedRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) {
    }

    public IDictionary<string, string> Headings { get; init; }

    public string Item { get; init; }
  }
}
