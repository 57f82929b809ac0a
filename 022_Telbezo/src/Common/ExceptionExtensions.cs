/*
 * Builds a readable message from an exception.
 */
using System;
using System.Linq;

namespace Telbezo.Common
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// An AggregateException yields its direct inner messages joined by "; ". Otherwise the
        /// InnerException chain is followed to the innermost message.
        /// </summary>
        public static string GetMsg(this Exception e)
        {
            if (e is AggregateException exceptions)
            {
                return string.Join("; ", exceptions.InnerExceptions.Select(x => x.Message));
            }
            else if (e.InnerException != null)
            {
                return GetMsg(e.InnerException);
            }
            else
            {
                return e.Message;
            }
        }
    }
}
