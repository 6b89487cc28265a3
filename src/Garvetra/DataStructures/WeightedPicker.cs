using System;
using System.Collections.Generic;

namespace Garvetra.DataStructures
{
	/// <summary>
	/// Picks items at random, each with a probability in proportion to its weight.
	/// </summary>
	public class WeightedPicker<T>
	{
		readonly List<KeyValuePair<T, float>> _items = new List<KeyValuePair<T, float>>();
		float _totalWeight;

		public void Add(T item, float weight)
		{
			_items.Add(new KeyValuePair<T, float>(item, weight));
			_totalWeight += weight;
		}

		/// <summary>
		/// Picks an item; the picked item stays in the picker.
		/// </summary>
		/// <exception cref="InvalidOperationException">No item has a weight above zero.</exception>
		public T Pick()
		{
			if (_totalWeight <= 0)
				throw new InvalidOperationException("Nothing to pick from");

			float r = UnityEngine.Random.value * _totalWeight;
			T picked = default(T);
			foreach (var item in _items)
			{
				if (item.Value <= 0)
					continue;
				picked = item.Key;
				if (r < item.Value)
					break;
				r -= item.Value;
			}
			return picked;
		}
	}
}
