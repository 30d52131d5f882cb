/*
 * Small extension helpers: joining path segments onto a URI and wrapping one item as a one-element
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;

namespace Api.Authentication.Sdk
{
	using System.Linq;

	public static class Extensions
	{
		internal static Uri AppendPath(this Uri uri, params string[] paths)
		{
			if (paths?.Length == 0)
			{
				return uri;
			}

			return new Uri(paths.Aggregate(
				uri.AbsoluteUri,
				(current, path) => current.TrimEnd('/') + "/" + path.TrimStart('/')));
		}

		[DebuggerStepThrough]
		internal static IEnumerable<T> ToEnumerable<T>(this T item)
		{
			yield return item;
		}
	}
}
