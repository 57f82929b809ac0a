/*
 * A data-collector control that sets its Version dependency property from Date once its template
 * is applied.
 */
using System;
using Caliburn.Micro;
using System.Windows;
using Telbezo.Common.Session;
using Telbezo.Data.LVCode.VALMETRA;
using Telbezo.Module.Care;

namespace Telbezo.Module.Fensavio
{
    public class DCPDS : DCBase
    {
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register(
            nameof(Version), typeof(int), typeof(DCPDS), new PropertyMetadata(0));

        static DCPDS()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DCPDS), new FrameworkPropertyMetadata(typeof(DCPDS)));
        }

        public DCPDS(IAuthenticationContext _)
        {
            IsTabStop = false;
        }

        public int Version
        {
            get { return (int)GetValue(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            // Unlike DCAGP, the base template is applied first and Version is set afterwards, so
            // base logic still sees the previous Version.
            base.OnApplyTemplate();
            // Years up to the cutoff give 0; a null Date or any later year gives 1, so a missing
            // date selects the newer version.
            int version = (Date != null) && Date.Year <= 2025 ? 0 : 1;
            Version = version;
        }
    }
}
