/*
 * Wraps one value as a lazy one-element sequence; the debugger steps over it.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Api.Inventories.Sdk
{
    public static class Extensions
    {
        [DebuggerStepThrough]
        internal static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }
    }
}
