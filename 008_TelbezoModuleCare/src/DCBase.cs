/*
 * Abstract WPF control base that mirrors one entry of a caller-supplied string dictionary into its
 * Value dependency property and writes edits back. IDataCollector.SetValue attaches the
 * dictionary, key and date and loads the entry. Each later Value change goes through the
 * overridable CoerceValue, is stored in the dictionary under the key, and then AfterValueChanged
 * lets subclasses react.
 */
using System.Collections.Generic;
using System.Windows;
using Telbezo.Data;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Module.Care
{
    /// <summary>
    /// Abstract base class for data collectors, provides a dependencyproperty for
    /// the stored (the leading) value and the key and a dictionary for all keys.
    /// </summary>
    public abstract class DCBase : System.Windows.Controls.Control, IDataCollector, IDataCollectorDefinition
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value),
            typeof(string),
            typeof(DCBase),
            new PropertyMetadata(null, OnValueChanged, CoerceValue));

        private static readonly DependencyPropertyKey DatePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Date),
            typeof(LocalDate),
            typeof(DCBase),
            new PropertyMetadata(default(LocalDate))
            );

        public static readonly DependencyProperty DateProperty = DatePropertyKey.DependencyProperty;

        /// <summary>
        /// The dictionary is held by reference, not copied, so edits to Value are written straight
        /// into the caller's collection.
        /// </summary>
        private IDictionary<string, string> _dataCollection;
        private string _key;

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public LocalDate Date
        {
            get { return (LocalDate)GetValue(DateProperty); }
            private set { SetValue(DatePropertyKey, value); }
        }

        public bool IsDcInitialized { get; private set; }

        /// <summary>
        /// A missing dictionary or key gives a null Value. For example, {"x":"12"} with key "x"
        /// sets Value to "12", which also runs the change callbacks. IsDcInitialized stays false
        /// until that assignment has finished.
        /// </summary>
        void IDataCollector.SetValue(IDictionary<string, string> dataCollection, string key, LocalDate date)
        {
            Date = date;
            IsDcInitialized = false;

            _dataCollection = dataCollection;
            _key = key;

            string dataCollectionValue = null;
            if (_dataCollection != null && _dataCollection.ContainsKey(_key))
            {
                dataCollectionValue = _dataCollection[_key];
            }

            Value = dataCollectionValue;
            IsDcInitialized = true;
        }

        /// <summary>
        /// Writes only once the framework IsInitialized flag is set. A missing key is added, a
        /// differing entry is replaced, and null is stored as an empty string.
        /// </summary>
        private void OnValueChanged(string value)
        {
            if (IsInitialized && _dataCollection != null)
            {
                if (!_dataCollection.ContainsKey(_key))
                {
                    _dataCollection.Add(_key, value ?? string.Empty);
                }
                else if (_dataCollection[_key] != value)
                {
                    _dataCollection[_key] = value ?? string.Empty;
                }
            }
        }

        protected virtual void AfterValueChanged()
        {
        }

        /// <summary>
        /// Hook for subclasses to adjust incoming text; the base returns it unchanged.
        /// </summary>
        protected virtual string CoerceValue(string baseValue)
        {
            return baseValue;
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            return ((DCBase)d).CoerceValue((string)baseValue);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var t = (DCBase)d;

            t.OnValueChanged((string)args.NewValue);
            // Subclasses see the new value only after the dictionary already holds it.
            t.AfterValueChanged();
        }
    }
}
