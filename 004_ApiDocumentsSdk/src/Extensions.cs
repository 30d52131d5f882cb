/*
 * Iterator that yields one item as a one-element sequence, even when the item is null.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Api.Documents.Sdk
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
