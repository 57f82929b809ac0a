/*
 * A data-collector control that only sets its own default style key and is kept out of the tab
 * order.
 */
using System.Windows;
using Telbezo.Common.Session;
using Telbezo.Data.LVCode.MKKP;
using Telbezo.Module.Care;

namespace Telbezo.Module.Fensavio
{
    public class DCMKKP : DCBase
    {
        static DCMKKP()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DCMKKP), new FrameworkPropertyMetadata(typeof(DCMKKP)));
        }

        public DCMKKP(IAuthenticationContext authenticationContext)
        {
            IsTabStop = false;
        }
    }
}
