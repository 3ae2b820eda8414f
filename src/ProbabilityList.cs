/*
 * Returns random elements with odds proportional to the weights given to Add. Add and Clear only
 * mark the list stale. The next GetRandomElement call then rebuilds each entry's running total of
 * normalized weight, from 0 to 1. It returns the first entry whose running total reaches a uniform
 * random value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProbabilityList<T> {
	private List<DataWithProbability> _list;
	private bool _isNormalized;

	private void _Invalidate() {
		_isNormalized = false;
	}

	private void _Validate() {
		if (!_isNormalized) {
			_Normalize();
			_isNormalized = true;
		}
	}

	private void _Normalize() {
		float sumProbability = 0f;

		for (int i = 0; i < _list.Count; i++) {
			sumProbability += _list[i].probability;
		}

		float rest = sumProbability;
		// If all weights are zero, the running totals stay as they were, which is 0 for new
		// entries, so most draws fall through to default.
		if (rest == 0f) {
			return;
		}

		sumProbability = 0f;

		for (int i = 0; i < _list.Count; i++) {
			// Example: weights 1 and 3 give running totals 0.25 and 1.0, so a random value of 0.3
			// selects the second entry.
			float normalizedProbability = _list[i].probability / rest;
			sumProbability += normalizedProbability;

			_list[i].summedProbability = sumProbability;
		}
	}

	public void Add(T element, float probability) {
		if (_list == null) {
			_list = new List<DataWithProbability>();
		}

		_list.Add(new DataWithProbability(element, probability));
		_Invalidate();
	}

	public void Clear() {
		_list = null;
		_Invalidate();
	}

	public T GetRandomElement() {
		if (_list == null) {
			return default(T);
		}

		_Validate();

		float random = Random.value;

		for (int i = 0; i < _list.Count; i++) {
			if (_list[i].summedProbability >= random) {
				return _list[i].data;
			}
		}

		// Reached when float rounding leaves the last running total just below the random value.
		return default(T);
	}

	private class DataWithProbability {
		public T data;
		public float probability;
		public float summedProbability;

		public DataWithProbability(T _data, float _probability) {
			data = _data;
			probability = _probability;
			summedProbability = 0f;
		}
	}

}
