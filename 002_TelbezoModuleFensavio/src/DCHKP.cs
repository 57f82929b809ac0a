/*
 * A data-collector control that exposes whether the current user may use the MedLp part, decided
 * once at construction from the user's roles.
 */
using System.Windows;
using System.Windows.Controls;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Module.Care;

namespace Telbezo.Module.Fensavio
{
    public class DCHKP : DCBase
    {
        static DCHKP()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DCHKP), new FrameworkPropertyMetadata(typeof(DCHKP)));
        }

        public DCHKP(IAuthenticationContext authenticationContext)
        {
            // .Result blocks until the principal is available; with a null context or principal
            // MedLpEnabled stays false, and a principal in the "Auszubildend" role also gets
            // false.
            var principal = authenticationContext?.GetPrincipal().Result;
            if (principal != null)
            {
                MedLpEnabled = !principal.TdIsInRole("Auszubildend");
            }

            IsTabStop = false;
        }

        public bool MedLpEnabled { get; }
    }
}
