using System.Collections.Generic;

namespace Core.SApi.Extensions.Helpers
{
	public static class KeyValuePairExtensions
	{
		/// <summary>
		/// Lets a pair be deconstructed, as in foreach (var (key, value) in dictionary), on net48.
		/// </summary>
		public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
		{
			key = pair.Key;
			value = pair.Value;
		}
	}
}
