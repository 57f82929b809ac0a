/*
 * Sets a sort order for documentation entries and schedule items, with an untyped entry point that
 * unwraps entries to their Container. Every typed path ends in one private method that applies
 * ranked rules in a fixed sequence. Null comes first, then kind, cause, time, keyword prefix and
 * signature. Keyword text is the last tie-breaker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Telbezo.Data.Care;

namespace Telbezo.Infrastructure.Care.Documentation
{
    public class DocumentationEntryComparer
        : IComparer<DocumentationEntry>, IComparer<IScheduleItem>, IComparer
    {
        /// <summary>
        /// Follow the IComparer sign convention: positive puts x after y, zero means equal,
        /// negative puts x first.
        /// </summary>
        private const int x_after_y = 1;
        private const int x_equalTo_y = 0;
        private const int x_priorTo_y = -1;

        #region IComparer
        /// <summary>
        /// Any pairing that none of the branches below matches keeps the initial value, so x sorts
        /// after y.
        /// </summary>
        public int Compare(object x, object y)
        {
            int ok = x_after_y;
            if (x is DocumentationEntry xde)
            {
                if (y is DocumentationEntry yde)
                {
                    // Entries are compared through their Container, the same way as in the typed
                    // DocumentationEntry overload.
                    ok = Compare_internal(xde.Container, yde.Container);

                }
                else if (x is IScheduleItem asx)
                {
                    if (y is IScheduleItem asy)
                    {
                        ok = Compare_internal(asx, asy);
                    }
                }
                else if (y is IScheduleItem asyy)
                {
                    ok = Compare_internal(xde.Container, asyy);
                }
            }
            else if (x is IScheduleItem asx)
            {
                if (y is IScheduleItem asy)
                {
                    ok = this.Compare_internal(asx, asy);
                }
                else if (y is DocumentationEntry yde)
                {
                    ok = Compare_internal(asx, yde.Container);
                }
            }

            return ok;
        }

        public int Compare(DocumentationEntry x, DocumentationEntry y)
        {
            return Compare_internal(x.Container, y.Container);
        }

        public int Compare(IScheduleItem x, IScheduleItem y)
        {
            return Compare_internal(x, y);
        }
        #endregion

        private int Compare_internal(IScheduleItem x, IScheduleItem y)
        {
            // A null item sorts before any non-null item.
            if (x == null && y == null)
                return x_equalTo_y;
            if (x == null)
                return x_priorTo_y;
            if (y == null)
                return x_after_y;

            // Sidebar toggles go after everything; when both items are toggles, x is still
            // reported as after.
            if (x is ToggleSideBarMessageContainer tx)
                return x_after_y;
            if (y is ToggleSideBarMessageContainer ty)
                return x_priorTo_y;

            // The standard-task entry sits after every item except on-demand ones, which always go
            // after it.
            if (x is FromStandardTasksMessageContainer fstx)
            {
                if (y.Cause != Cause.OnDemand)
                    return x_after_y;
                else
                    return x_priorTo_y;

            }
            if (y is FromStandardTasksMessageContainer fsty)
            {
                if (x.Cause != Cause.OnDemand)
                    return x_priorTo_y;
                else
                    return x_after_y;

            }

                // Additional, unsigned items come after any other item that is not the same kind,
                // except on-demand items.
                if (x.Cause == Cause.Additional)
                    if (x.SignCode == SignCode.None)
                        if (y.Cause != Cause.OnDemand && (y.Cause != Cause.Additional || y.SignCode != SignCode.None))
                            return x_after_y;

                if (x.Cause != Cause.OnDemand && (x.Cause != Cause.Additional || x.SignCode != SignCode.None))
                    if (y.Cause == Cause.Additional && y.SignCode == SignCode.None)
                        return x_priorTo_y;
            // These rules apply only after the additional-unsigned rules, and they place on-demand
            // items after all other causes.
            if (x.Cause == Cause.OnDemand && y.Cause != Cause.OnDemand)
                return x_after_y;
            if (x.Cause != Cause.OnDemand && y.Cause == Cause.OnDemand)
                return x_priorTo_y;
            {
                // Items are compared by midpoint (Date plus half of Span). A zero-span item uses
                // its bare Date. Example: y at D with a 2h Span has its midpoint at D+1h, so a
                // zero-span x at D+30m sorts before it.
                if (x.Span == TimeSpan.Zero && y.Span != TimeSpan.Zero)
                {
                    if (x.Date > y.Date.Add(y.Span / 2))
                        return x_after_y;
                    if (x.Date < y.Date.Add(y.Span / 2))
                        return x_priorTo_y;
                }

                if (x.Span != TimeSpan.Zero && y.Span == TimeSpan.Zero)
                {
                    if (x.Date.Add(x.Span / 2) > y.Date)
                        return x_after_y;
                    if (x.Date.Add(x.Span / 2) < y.Date)
                        return x_priorTo_y;
                }

                if (x.Span != TimeSpan.Zero && y.Span != TimeSpan.Zero)
                {
                    if (x.Date.Add(x.Span / 2) > y.Date.Add(y.Span / 2))
                        return x_after_y;
                    if (x.Date.Add(x.Span / 2) < y.Date.Add(y.Span / 2))
                        return x_priorTo_y;
                }

                // When the midpoints are equal, the raw start Date decides.
                if (x.Date > y.Date)
                    return x_after_y;
                if (x.Date < y.Date)
                    return x_priorTo_y;
            }

            // Keyword prefixes send house-visit items after the rest, and "MKKP-Einsatz" items
            // after those that are left; x is checked before y at each level.
            if (!string.IsNullOrEmpty(x.Keyword) && x.Keyword.StartsWith("Hausbesuch"))
                return x_after_y;
            if (!string.IsNullOrEmpty(y.Keyword) && y.Keyword.StartsWith("Hausbesuch"))
                return x_priorTo_y;
            if (!string.IsNullOrEmpty(x.Keyword) && x.Keyword.StartsWith("MKKP-Einsatz"))
                return x_after_y;
            if (!string.IsNullOrEmpty(y.Keyword) && y.Keyword.StartsWith("MKKP-Einsatz"))
                return x_priorTo_y;

            // Unsigned comes first.
            if (x.SignCode == SignCode.None && y.SignCode != SignCode.None)
                return x_priorTo_y;
            if (x.SignCode != SignCode.None && y.SignCode == SignCode.None)
                return x_after_y;

            // The final tie-breaker is a culture-sensitive comparison of Keyword, in which null
            // sorts before any text.
            return string.Compare(x.Keyword, y.Keyword);
        }
    }
}
