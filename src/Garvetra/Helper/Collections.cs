using System.Collections.Generic;

namespace Garvetra.Helper
{
	public static class Collections
	{
		/// <summary>
		/// Brings the elements of the list into a random order, in place.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T tmp = list[i];
				list[i] = list[j];
				list[j] = tmp;
			}
		}

		/// <summary>
		/// Adds the item unless the collection already contains it.
		/// </summary>
		/// <returns>Whether the item was added.</returns>
		public static bool TryAdd<T>(this ICollection<T> collection, T item)
		{
			if (collection.Contains(item))
				return false;
			collection.Add(item);
			return true;
		}

		/// <summary>
		/// Adds the pair unless the dictionary already has the key.
		/// </summary>
		/// <returns>Whether the pair was added.</returns>
		public static bool TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			if (dictionary.ContainsKey(key))
				return false;
			dictionary.Add(key, value);
			return true;
		}

		/// <summary>
		/// Removes the item if the collection contains it.
		/// </summary>
		/// <returns>Whether the item was removed.</returns>
		public static bool TryRemove<T>(this ICollection<T> collection, T item)
		{
			return collection.Remove(item);
		}

		/// <summary>
		/// Removes the key if the dictionary has it.
		/// </summary>
		/// <returns>Whether the key was removed.</returns>
		public static bool TryRemove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
		{
			return dictionary.Remove(key);
		}
	}
}
