/*
 * A data-collector control that computes a Version from its Date and Value when its template is
 * applied and exposes it as the Version dependency property.
 */
using System;
using Caliburn.Micro;
using System.Linq;
using System.Windows;
using Telbezo.Common.Session;
using Telbezo.Data.LVCode.VALMETRA;
using Telbezo.Module.Care;

namespace Telbezo.Module.Fensavio
{
    public class DCAGP : DCBase
    {
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register(
            nameof(Version), typeof(int), typeof(DCAGP), new PropertyMetadata(0));

        static DCAGP()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DCAGP), new FrameworkPropertyMetadata(typeof(DCAGP)));
        }

        public DCAGP(IAuthenticationContext _)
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
            // A Date whose year is before the cutoff gives 1; a null Date or a year at or after
            // the cutoff gives 2.
            int version = (Date != null) && Date.Year < 2026 ? 1 : 2;

            if (version == 2)
            {
                // Only during the first three months of the cutoff year itself, a version-2
                // control falls back to 1 when its Value, parsed by LVCodeAnalyser, has a first
                // item containing "2"; an empty Value keeps 2.
                if (DateTime.Today.Year == 2026)
                {
                    if (DateTime.Today.Month <= 3)
                    {
                        if (!string.IsNullOrEmpty(Value) && new LVCodeAnalyser().Parse(Value).Item1.Contains("2"))
                        {
                            version = 1;
                        }
                    }
                }
            }
            // Version is set before base.OnApplyTemplate, so it already holds the computed value
            // when the base template logic runs.
            Version = version;
            base.OnApplyTemplate();
        }
    }
}
