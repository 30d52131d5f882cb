/*
 * Helpers: ToEnumerable wraps one item in a lazy one-element sequence for the filter factories,
 * and Split only forwards to Api.Common.Sdk.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Api.Events.Sdk
{
	public static class Extensions
	{
		[DebuggerStepThrough]
		internal static IEnumerable<T> ToEnumerable<T>(this T item)
		{
			yield return item;
		}

		[System.Obsolete("This is now part of Api.Common.Sdk")]
		public static IEnumerable<List<T>> Split<T>(this List<T> list, int partSize)
		{
			return Api.Common.Sdk.Extensions.Split(list, partSize);
		}
	}
}
