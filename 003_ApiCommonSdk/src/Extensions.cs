using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Api.Common.Sdk
{
    public static class Extensions
    {
        [DebuggerStepThrough]
        internal static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            // Wraps one item as a one-element sequence; a null item gives a sequence holding null.
            yield return item;
        }

        /// <summary>
        /// The Split extension method to split a <see cref="List{T}"/> type in part of size <paramref name="partSize"/>.
        /// This may be useful when working with options that take a maximum amount of items,
        /// such as "GetManyPeople" with a maximum of 50 record ids.
        /// 
        /// The code will return a List of list: List{List{T}}.
        /// </summary>
        /// <remarks>
        /// Source: http://stackoverflow.com/questions/3614646/c-sharp-split-list-into-n-smaller-lists
        /// </remarks>
        public static IEnumerable<List<T>> Split<T>(this List<T> list, int partSize)
        {
            // Checked eagerly here because the iterator would not run until enumerated, and a zero
            // size would loop forever.
            if (partSize < 1)
            {
                throw new ArgumentOutOfRangeException("partSize", partSize, "Invalid value");
            }

            return SplitIterator(list, partSize);
        }

        private static IEnumerable<List<T>> SplitIterator<T>(List<T> list, int partSize)
        {
            // A null list yields an empty sequence instead of throwing.
            if (list == null)
            {
                yield break;
            }

            for (var index = 0; index < list.Count; index += partSize)
            {
                // The last part holds the remainder: 7 items with part size 3 give sizes 3, 3 and
                // 1.
                yield return list.GetRange(index, Math.Min(partSize, list.Count - index));
            }
        }

        /// <summary>
        /// Reads the full stream into a byte array.
        /// </summary>
        /// <returns>The read.</returns>
        /// <src>https://stackoverflow.com/questions/5901682/read-an-octet-stream-and-convert-it-into-an-array-of-bytes</src>
        public static byte[] FullRead(this Stream input)
        {
            // Reads in 16 KB chunks until Read returns 0; the input stream is not disposed here.
            var buffer = new byte[16 * 1024];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }
    }
}
