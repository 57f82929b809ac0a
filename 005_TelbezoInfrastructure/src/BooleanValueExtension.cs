/*
 * XAML markup extension that returns the bool given to its constructor, so markup can supply a
 * real Boolean value instead of a string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;

namespace Telbezo.Infrastructure {
    [ExcludeFromCodeCoverage]
    public class BooleanValueExtension : MarkupExtension {
        private readonly bool _value;

        public BooleanValueExtension(bool value) {
            _value = value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider) {
            return _value;
        }
    }
}
