/*
 * Supplies the current local time through an interface, with a clock that can be shifted to a
 * chosen time.
 */
using System;
using Telbezo.Data;

namespace Telbezo.Common
{
    public interface ISystemClock
    {
        DateTime LocalNow { get; }
    }

    public class SystemClock : ISystemClock
    {
        public DateTime LocalNow => DateTime.Now.Add(_diff);

        public void Adjust(DateTime dateTime)
        {
            // Stores the offset so that LocalNow equals dateTime at this moment and then keeps
            // running with the real clock.
            _diff = dateTime.Subtract(DateTime.Now);
        }

        private TimeSpan _diff = TimeSpan.Zero;
    }

    public static class ISystemClockExtensions
    {
        /// <summary>
        /// A null clock gives null.
        /// </summary>
        public static LocalDate LdNow(this ISystemClock systemClock) => systemClock?.LocalNow.ToLocalDateEx();
        public static LocalDate LdToday(this ISystemClock systemClock) => systemClock?.LdNow().Date;
    }
}
