/*
 * Turns one JSON config entry into a playable sound group. Setup reads the group settings, then
 * makes a child GameObject with a TKAudioGroupVariation for each key "Var_0", "Var_1", … in order,
 * stopping at the first missing index and summing their weights. Play chooses one variation, by a
 * weighted cumulative walk or uniformly at random, and hands it the position and follow transform.
 * StopPlaying forwards to every variation. Setup must run before Play or StopPlaying, because it
 * creates the variation list.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace _Toolkit.Audio
{
	public class TKAudioGroup : MonoBehaviour {
		private string _groupName;

		public float MasterVolume {
			get {
				return _masterVolume;
			}
		}

		private float _masterVolume;
		private float _retriggerPercentage;
		private bool _limitPolyphany;
		private int _replayLimitMode;
		private TKAudioVariationSequence _variationSequence;

		public TKAudioVariationSequence VariationSequence {
			get {
				return _variationSequence;
			}
		}

		private TKAudioVariationMode _variationMode;

		public TKAudioVariationMode VariationMode {
			get {
				return _variationMode;
			}
		}

		/// <summary>
		/// Sum of WeightInstances over all variations; it sets the upper bound of the weighted pick
		/// in Play.
		/// </summary>
		private int _totalWeighting;
		/// <summary>
		/// Stays false when the config has no "Var_0", and then Play does nothing.
		/// </summary>
		bool bHasVariations = false;
		private List<TKAudioGroupVariation> _variations;

		public float RetriggerPercentage {
			get {
				return _retriggerPercentage;
			}
		}

		public string GroupName {
			get {
				return _groupName;
			}
		}

		public List<TKAudioGroupVariation> Variations {
			get {
				return _variations;
			}
			set {
				_variations = value;
			}
		}

		
		public void Setup (string groupName, JSONClass baseData) {
			_variations = new List<TKAudioGroupVariation>();
			_groupName = groupName;
			// Needs TKAudioManager.Instance to be assigned already.
			transform.parent = TKAudioManager.Instance.transform;

			_masterVolume = baseData["MasterVolume"].AsFloat;
			_retriggerPercentage = baseData["RetriggerPercentage"].AsFloat;
			_limitPolyphany = baseData["LimitPolyphany"].AsBool;
			_replayLimitMode = baseData["ReplayLimitMode"].AsInt;
			_variationSequence = (TKAudioVariationSequence)baseData["VariationSequence"].AsInt;
			_variationMode = (TKAudioVariationMode)baseData["VariationMode"].AsInt;

			int groupIterator = 0;
			bool buildingVariations = true;
			// Indices must be consecutive: with Var_0, Var_1 and Var_3, only the first two are
			// built.
			while (buildingVariations)
			{
				if (baseData["Var_" + groupIterator] != null)
				{
					GameObject variationObj = new GameObject("Variation " + groupIterator);
					TKAudioGroupVariation variation = variationObj.AddComponent<TKAudioGroupVariation>();
					// Setup variation with data
					variation.Setup(this, baseData["Var_" + groupIterator].AsObject, groupName, groupIterator);

					_variations.Add(variation);
					_totalWeighting += variation.WeightInstances;
					groupIterator++;
					bHasVariations = true;
				} else
				{
					buildingVariations = false;
				}
			}
		}

		/// <summary>
		/// The transform is forwarded to each variation so that each variation decides which of its
		/// sounds to stop.
		/// </summary>
		public void StopPlaying (Transform transformGroup = null)
		{
			for (int i = 0; i < _variations.Count; i++)
			{
				_variations[i].StopPlaying(transformGroup);
			}
		}
		
		public void Play(Vector3? position = null, Transform trackTransform = null)
		{
			if(bHasVariations)
			{
				// Use TKVariationSequence to determine next variation
				int selector = Random.Range(0, _totalWeighting) +1;
				// The int overload of Random.Range excludes its maximum, so selector runs from 1
				// to _totalWeighting. With weights 2 and 3 (total 5), selectors 1–2 pick the first
				// variation and 3–5 pick the second.
				int cumulativeWeighting = _variations[0].WeightInstances;

				TKAudioGroupVariation toPlay = null;
				// The choice is made by the sequence setting, not by _variationMode.
				if(_variationSequence == TKAudioVariationSequence.TopToBottom)
				{
					for(int i = 0; i < _variations.Count && toPlay == null;i++)
					{
						if(selector <= cumulativeWeighting)
						{
							toPlay = _variations[i];
						}
						else if(i + 1 < _variations.Count)
						{
							// Extends the running sum to the next variation only when the selector
							// lies beyond the current one.
							cumulativeWeighting += _variations[i + 1].WeightInstances;
						}
					}
				} else
				{
					// Random
					toPlay = _variations[Random.Range(0, _variations.Count)];
				}
				
				// toPlay stays null when all weights are zero, because selector 1 then exceeds
				// every cumulative sum of 0.
				if (toPlay != null)
					toPlay.Play(position, trackTransform);
			}
		}


	}

}
