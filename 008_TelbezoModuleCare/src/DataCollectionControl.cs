/*
 * Hosts a set of data collectors built from a string dictionary and puts initial keyboard focus
 * inside the first one. Whenever DataCollection or DataCollectorFactory changes, the factory is
 * asked for collectors for the current Date and dictionary, and the result is published through
 * the read-only DataCollectors property. After loading, the visual tree is searched for the first
 * DCBase. An element named "focus" within it gets focus, or else its first TextBox or CheckBox
 * does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telbezo.Data;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Documentation;

namespace Telbezo.Module.Care
{
    public class DataCollectionControl : Control
    {
        /// <summary>
        /// Shares its change callback with DataCollectorFactory, so collectors are built once both
        /// are set, whichever is assigned first.
        /// </summary>
        public static readonly DependencyProperty DataCollectionProperty = DependencyProperty.Register(
            nameof(DataCollection),
            typeof(IDictionary<string, string>),
            typeof(DataCollectionControl),
            new PropertyMetadata(null, OnDataCollectionChanged)
            );

        /// <summary>
        /// Has no change callback. Date is only read when DataCollection or DataCollectorFactory
        /// changes, so changing Date alone leaves the existing collectors as they are.
        /// </summary>
        public static readonly DependencyProperty DateProperty = DependencyProperty.Register(
            nameof(Date),
            typeof(LocalDate),
            typeof(DataCollectionControl),
            new PropertyMetadata(default(LocalDate))
            );

        public static readonly DependencyProperty DataCollectorFactoryProperty = DependencyProperty.Register(
            nameof(DataCollectorFactory),
            typeof(IDataCollectorFactory),
            typeof(DataCollectionControl),
            new PropertyMetadata(null, OnDataCollectionChanged)
            );

        private static readonly DependencyPropertyKey DataCollectorsPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(DataCollectors),
            typeof(IEnumerable<IDataCollector>),
            typeof(DataCollectionControl),
            new PropertyMetadata(default(IEnumerable<IDataCollector>))
            );

        public static readonly DependencyProperty DataCollectorsProperty = DataCollectorsPropertyKey.DependencyProperty;

        static DataCollectionControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataCollectionControl), new FrameworkPropertyMetadata(typeof(DataCollectionControl)));
        }

        public IDictionary<string, string> DataCollection
        {
            get { return (IDictionary<string, string>)GetValue(DataCollectionProperty); }
            set { SetValue(DataCollectionProperty, value); }
        }

        public LocalDate Date
        {
            get { return (LocalDate)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public IDataCollectorFactory DataCollectorFactory
        {
            get { return (IDataCollectorFactory)GetValue(DataCollectorFactoryProperty); }
            set { SetValue(DataCollectorFactoryProperty, value); }
        }

        public IEnumerable<IDataCollector> DataCollectors
        {
            get { return (IEnumerable<IDataCollector>) GetValue(DataCollectorsProperty); }
            protected set { SetValue(DataCollectorsPropertyKey, value); }
        }

        private static void OnDataCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((DataCollectionControl) d).OnDataCollectionChanged();
        }

        /// <summary>
        /// If either input is null, the collectors are cleared to null.
        /// </summary>
        protected void OnDataCollectionChanged()
        {
            if (DataCollection != null && DataCollectorFactory != null)
            {
                DataCollectors = DataCollectorFactory.Create(Date, DataCollection);
            }
            else
            {
                DataCollectors = null;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The visual tree is searched on Loaded, after the template has produced its children.
            Loaded += DataCollectionControl_Loaded;
        }

        private void DataCollectionControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every DCBase is a Control and so an IInputElement; the first match is used.
            var dc = this.GetVisualChildren<DependencyObject>(x => x is IInputElement && x is DCBase).FirstOrDefault();
            if (dc != null)
            {
                // An element named "focus" inside the collector takes precedence over the
                // TextBox/CheckBox fallback.
                var elementToFocus = dc.GetVisualChildren<FrameworkElement>(x => x.Name == "focus").FirstOrDefault();
                if (elementToFocus != null)
                {
                    FocusManager.SetFocusedElement(this, elementToFocus);
                }
                else
                {
                    // set focus on first TextBox or CheckBox
                    var firstFocusableChild = dc.GetVisualChildren<DependencyObject>(x => x is TextBox || x is CheckBox).FirstOrDefault();
                    if (firstFocusableChild != null)
                    {
                        // TextBox and CheckBox both implement IInputElement, so the cast holds.
                        FocusManager.SetFocusedElement(this, (IInputElement)firstFocusableChild);
                    }
                }
            }
        }
    }
}
