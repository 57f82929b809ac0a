/*
 * Named sets of DialogResult values, shared as static read-only sequences. Hidden holds none, and
 * each other set lists its values in declared order.
 */
using System.Collections.Generic;

namespace Telbezo.Infrastructure.Dialog
{
    public static class DialogResults
    {
        public static readonly IEnumerable<DialogResult> Hidden = new DialogResult[0];
        public static readonly IEnumerable<DialogResult> Ok = new[] { DialogResult.Ok };
        public static readonly IEnumerable<DialogResult> OkCancel = new[] { DialogResult.Ok, DialogResult.Abbruch };
        public static readonly IEnumerable<DialogResult> YesNoCancel = new[] { DialogResult.Ja, DialogResult.Nein, DialogResult.Abbruch };
        public static readonly IEnumerable<DialogResult> YesNo = new[] { DialogResult.Ja, DialogResult.Nein };
    }
}
