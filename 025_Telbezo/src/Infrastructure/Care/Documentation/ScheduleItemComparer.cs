using System.Collections;
using System.Collections.Generic;
using Telbezo.Data.Care;
using Telbezo.Data.Scopes.Care;

namespace Telbezo.Infrastructure.Care.Documentation
{
    /// <summary>
    /// Orders items for display. Side-bar entries always sort last, standard-task entries sit just
    /// before on-demand items, then unsigned additional items, on-demand items, time, home-visit
    /// and mobile-care keywords, signing state and keyword.
    /// </summary>
    public class ScheduleItemComparer : IComparer<DocumentationEntry>, IComparer<IScheduleItem>, IComparer
    {
        private const int x_priorTo_y = -1;
        private const int x_equalTo_y = 0;
        private const int x_after_y = 1;

        public int Compare(object x, object y)
        {
            // A non-DocumentationEntry argument becomes null, so its container is null and it
            // sorts to the front.
            return Compare(x as DocumentationEntry, y as DocumentationEntry);
        }

        public int Compare(DocumentationEntry x, DocumentationEntry y)
        {
            return Compare(x?.Container, y?.Container);
        }

        public int Compare(IScheduleItem x, IScheduleItem y)
        {
            // These type checks run before the null checks; a null item has no cause here, so it
            // sorts before a standard-task entry as it sorts to the front below.
            if (x is ToggleSideBarMessageContainer)
                return y is ToggleSideBarMessageContainer ? x_equalTo_y : x_after_y;
            if (y is ToggleSideBarMessageContainer)
                return x_priorTo_y;

            if (x is FromStandardTasksMessageContainer)
            {
                // A standard-task entry goes after everything except on-demand items, which follow
                // it; two of them are equal.
                if (y is FromStandardTasksMessageContainer)
                    return x_equalTo_y;
                if (y?.Cause != Cause.OnDemand)
                    return x_after_y;
                else
                    return x_priorTo_y;
            }
            if (y is FromStandardTasksMessageContainer)
            {
                if (x?.Cause != Cause.OnDemand)
                    return x_priorTo_y;
                else
                    return x_after_y;
            }

            // Beide gleich null
            if (x == null && y == null)
                return x_equalTo_y;

            // EvP_X Indefinit auf Anfang verschieben
            if (x == null)
                return x_priorTo_y;

            // EvP_Y Indefinit auf Anfang verschieben
            if (y == null)
                return x_after_y;

            // Additional ohne Unterschrift ans Ende verlegen
            if (x.Cause == Cause.Additional && x.SignCode == SignCode.None)
                if (y.Cause != Cause.OnDemand && (y.Cause != Cause.Additional || y.SignCode != SignCode.None))
                    return x_after_y;
            // Mirror of the check above, so an unsigned additional item always sorts after one
            // that is not, except an on-demand item.
            if (x.Cause != Cause.OnDemand && (x.Cause != Cause.Additional || x.SignCode != SignCode.None))
                if (y.Cause == Cause.Additional && y.SignCode == SignCode.None)
                    return x_priorTo_y;

            // Nach OnDemand einreihen
            if (x.Cause == Cause.OnDemand && y.Cause != Cause.OnDemand)
                return x_after_y;
            if (x.Cause != Cause.OnDemand && y.Cause == Cause.OnDemand)
                return x_priorTo_y;

            // Chronologisch einreihen
            if (x.Date > y.Date && x.Date > y.Date.Add(y.Span))
                return x_after_y;
            if (x.Date < y.Date && y.Date > x.Date.Add(x.Span))
                return x_priorTo_y;

            // Home-visit entries go after overlapping peers; two of them are compared by signing
            // state and keyword below.
            if (!string.IsNullOrEmpty(x.Keyword) && x.Keyword.StartsWith("Hausbesuch") && y.Keyword?.StartsWith("Hausbesuch") != true)
                return x_after_y;
            if (!string.IsNullOrEmpty(y.Keyword) && y.Keyword.StartsWith("Hausbesuch") && x.Keyword?.StartsWith("Hausbesuch") != true)
                return x_priorTo_y;

            if (!string.IsNullOrEmpty(x.Keyword) && x.Keyword.StartsWith("MKKP-Einsatz") && y.Keyword?.StartsWith("MKKP-Einsatz") != true)
                return x_after_y;
            if (!string.IsNullOrEmpty(y.Keyword) && y.Keyword.StartsWith("MKKP-Einsatz") && x.Keyword?.StartsWith("MKKP-Einsatz") != true)
                return x_priorTo_y;

            // Unsigned comes first.
            if (x.SignCode == SignCode.None && y.SignCode != SignCode.None)
                return x_priorTo_y;
            if (x.SignCode != SignCode.None && y.SignCode == SignCode.None)
                return x_after_y;

            // Culture-sensitive comparison; a null keyword sorts before any text.
            return string.Compare(x.Keyword, y.Keyword);
        }
    }
}
