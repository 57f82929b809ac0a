/*
 * Lets callers give a cache lifetime as a TimeSpan.
 */
using System;

namespace Telbezo.Infrastructure.Cache
{
    public static class ICachingProviderExtensions
    {
        public static void AddItem<T>(this ICachingProvider provider, string key, T value, TimeSpan exp)
        {
            // Convert.ToInt32 rounds the milliseconds and throws OverflowException above
            // Int32.MaxValue, about 24.8 days.
            provider.AddItem<T>(key, value, Convert.ToInt32(exp.TotalMilliseconds));
        }
    }
}
