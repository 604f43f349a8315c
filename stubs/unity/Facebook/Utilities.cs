// Stand-in for the Facebook SDK for Unity (a sign-in service, not part of this project): the SDK's
// internal helper for reading typed values out of a result dictionary.
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal static class Utilities
	{
		public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
		{
			object result;
			if (dictionary.TryGetValue(key, out result) && result is T) {
				value = (T)result;
				return true;
			}
			value = default(T);
			return false;
		}
	}
}
