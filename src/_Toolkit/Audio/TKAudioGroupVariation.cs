using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
// ReSharper disable FieldCanBeMadeReadOnly.Local

namespace _Toolkit.Audio
{
	[Serializable]
	public enum TKPitchAddMode {
		AddToClipPitch,
		OverrideClipPitch
	};

	[Serializable]
	public enum TKRandomVolumeMode {
		AddToClipVolume,
		OverrideBaseVolume
	};

	/// <summary>
	/// One pooled group of sound sources for a single clip, configured from a JSON record and
	/// played on demand.
	/// </summary>
	public class TKAudioGroupVariation : MonoBehaviour {
		private TKAudioGroup _groupParent;
		
		private string _groupName; // the GroupName value from the database (eg, "ForestRain")
		private string _variationName; // the VariationName value from the database (eg, "ForestRain_01")
		
		public float Volume; // base volume for all generated one-shots
		public float Pitch; // base Pitch for all generated one-shots
		
		public bool Loop; // whether to loop the sound on play or not (Continuous sounds only)
		public int WeightInstances; // maximum number of concurrent instances (eg, if set to 2, only two sounds from this group can be playing at once)
		
		public bool UseRandomPitch;
		public float RandomPitchMin;
		public float RandomPitchMax;
		public TKPitchAddMode PitchMode;
		
		public bool UseRandomVolume;
		public float RandomVolumeMin;
		public float RandomVolumeMax;
		public TKRandomVolumeMode VolumeMode;
		
		public bool UseRandomStartDelay;
		public float StartDelayMin;
		public float StartDelayMax;
		
		public bool UseFading;
		public float FadeInDuration;
		public float FadeOutDuration;
		
		private Dictionary<int, AudioSource> _audioSources;
		private Hashtable _transformTrackers;
		private bool _bTrackingActive;
		
		public Rect EditorDisplayRect = new Rect(40, 40, 120, 200);

		/// <summary>
		/// Must run before Play or StopPlaying, since it creates the source pool and tracker table
		/// those methods read.
		/// </summary>
		public void Setup(TKAudioGroup groupParent, SimpleJSON.JSONClass import, string parentGroupName, int varIndex) {
			_groupParent = groupParent;
			_transformTrackers = new Hashtable();
			
			// Keeps the variation under its group in the scene hierarchy.
			transform.parent = groupParent.transform;
			
			_groupName = parentGroupName;
			_variationName = import["VariationName"];
			WeightInstances = import["WeightInstances"].AsInt;
			Volume = import["Volume"].AsFloat;
			Pitch = import["Pitch"].AsFloat;
			Loop = import["LoopClip"].AsBool;
			UseRandomPitch = import["UseRandomPitch"].AsBool;
			RandomPitchMin = import["RandomPitchMin"].AsFloat;
			RandomPitchMax = import["RandomPitchMax"].AsFloat;
			// The stored integer maps straight onto the enum order, so reordering the enum values
			// changes how saved data is read.
			PitchMode = (TKPitchAddMode)import["PitchAddMode"].AsInt;
			UseRandomVolume = import["UseRandomVolume"].AsBool;
			RandomVolumeMin = import["RandomVolumeMin"].AsFloat;
			RandomVolumeMax = import["RandomVolumeMax"].AsFloat;
			VolumeMode = (TKRandomVolumeMode)import["RandomVolumeMode"].AsInt;
			UseRandomStartDelay = import["UseRandomDelay"].AsBool;
			StartDelayMin = import["IntroSilenceMin"].AsFloat;
			StartDelayMax = import["IntroSilenceMax"].AsFloat;
			UseFading = import["UseCustomFading"].AsBool;
			FadeInDuration = import["FadeInTime"].AsFloat;
			FadeOutDuration = import["FadeOutTime"].AsFloat;
			
			// Keys are always 0..Count-1 because sources are only added with Count as the key,
			// which lets the loops index by position.
			_audioSources = new Dictionary<int, AudioSource>();
		}
		
		public void StopPlaying(Transform transformGroup = null){
			for(int i=0; i<_audioSources.Count; i++){ // verify whether the variation is playing and we need to stop it
				AudioSource varAudioSource = _audioSources[i];
				if(transformGroup != null){
					// The tracker table is keyed by the source, so a source that never tracked
					// anything gives null and is skipped.
					Transform varTransform = (Transform)_transformTrackers[_audioSources[i]];
					if(varTransform == transformGroup && varAudioSource.isPlaying){
						varAudioSource.Stop();
					}
				}else if(varAudioSource.isPlaying){ varAudioSource.Stop(); }
			}
		}
		
		// Locates either an active, free variation audiosource prefab and returns it, or creates a new one based on our weighting and makes that active
		private AudioSource CreateOrLocateVariationObject(){
			AudioSource activeSource = null; // if this is still null by the end of the function, we won't play
			for(int i=0;i<_audioSources.Count && activeSource == null;i++){ // run through our variation prefabs and see if there's a free one we can use (we create new ones if there are none)
				AudioSource varAudioSource = _audioSources[i];
				if(!varAudioSource.isPlaying){ // locate a source that's not in use
					activeSource = varAudioSource;
				}
			}
			
			if(activeSource == null){ // no free audio source, so create one (or if we're at our max weighting, then pick one at random)
				// With WeightInstances at zero or below, no source is ever created and the pool
				// stays empty.
				if(_audioSources.Count < WeightInstances){
					GameObject newVariationChild = new GameObject("SubVariation " + _audioSources.Count.ToString());
					newVariationChild.transform.parent = _groupParent.transform;
					AudioSource newVarSource = newVariationChild.AddComponent<AudioSource>();
					// The key equals the previous Count, keeping keys contiguous for the indexed
					// loops.
					_audioSources.Add(_audioSources.Count, newVarSource);
					activeSource = newVarSource;
				}else if(_audioSources.Count > 0){ // this is an optional system feature - if the user attempts to play a sound from the variation group when we have already reached the maximum allowable concurrent instances, then simply steal a sound at random from the group and play it over the top.
					// Range with int arguments excludes the maximum, so this picks from
					// 0..Count-1.
					activeSource = _audioSources[UnityEngine.Random.Range(0, _audioSources.Count)]; // grab a random source to play over the top
				}
			}
			
			return activeSource;
		}
		
		public void Play(Vector3? soundPosition, Transform trackTransform = null){
			if(string.IsNullOrEmpty(_variationName)){
				Debug.LogError("Invalid variation clip name found");
				return;
			}
			if(!TKAudioManager.ClipLibrary.ContainsKey(_variationName)){
				Debug.LogError("Clip [" + _variationName + "] not found in library");
				return;
			}
			AudioSource activeSource = CreateOrLocateVariationObject(); // try to find a free source, or create one
			
			// Null when the pool is empty and WeightInstances allows no new source; the play
			// request is dropped.
			if(activeSource == null){ return;}
			
			// Track to a transform if one was provided
			if(trackTransform != null){
				_transformTrackers[activeSource] = trackTransform;
				// The tracked transform's position replaces any position passed in.
				soundPosition = trackTransform.position;
			}
			
			var volume = Volume; var pitch = Pitch;
			// Should we add a random pitch?
			if(UseRandomPitch){
				switch(PitchMode){
				case TKPitchAddMode.OverrideClipPitch:
					// With float arguments Range includes both ends, e.g. min 0.9 and max 1.1
					// gives a pitch anywhere from 0.9 to 1.1.
					pitch = UnityEngine.Random.Range(RandomPitchMin, RandomPitchMax);
					break;
				case TKPitchAddMode.AddToClipPitch:
					// Offsets the base pitch, e.g. Pitch 1 with range -0.1..0.1 gives 0.9 to 1.1.
					pitch += UnityEngine.Random.Range(RandomPitchMin, RandomPitchMax);
					break;
				default:break;
				}
			}
			// How about a random volume?
			if(UseRandomVolume){
				switch(VolumeMode){
				case TKRandomVolumeMode.OverrideBaseVolume:
					volume = UnityEngine.Random.Range(RandomVolumeMin, RandomVolumeMax);
					break;
				case TKRandomVolumeMode.AddToClipVolume:
					volume += UnityEngine.Random.Range(RandomVolumeMin, RandomVolumeMax);
					break;
				default:break;
				}
			}
			
			// Configure our audiosource
			activeSource.clip = (AudioClip)TKAudioManager.ClipLibrary[_variationName]; // the actual unity clip for this variation
			// Each factor scales the others, e.g. 0.8 * 0.5 * 1.0 = 0.4.
			activeSource.volume = volume * _groupParent.MasterVolume * TKAudioManager.SFXMasterVolume; // master calc of volume - the variation's values, plus the group's master volume modifier, plus the master sfx volume preference
			activeSource.pitch = pitch; // set the pitch
			activeSource.loop = Loop;
			// With no position and no tracker, the sound plays at the manager's position.
			activeSource.transform.position = soundPosition ?? TKAudioManager.Instance.transform.position; // set the position of the audiosource
			
			activeSource.Play(); // play our sound!
			
			// The flag stops a second coroutine from starting while one is already updating
			// trackers.
			if(_transformTrackers.Count > 0 && !_bTrackingActive){StartCoroutine(UpdateTrackers());} // if we have been instructed to track to a transform
		}

		// Updates any sound sources that are tracking to transforms
		IEnumerator UpdateTrackers () {
			_bTrackingActive = true;
			List<object> removalList = new List<object>();
			// Nothing in this file clears the flag, so the loop runs once per frame for the life
			// of the object.
			while(_bTrackingActive){
				foreach(DictionaryEntry kvp in _transformTrackers){
					AudioSource varSource = (AudioSource)kvp.Key;
					Transform varTransform = (Transform)kvp.Value;
					if(varSource.isPlaying && varTransform != null){
						varSource.transform.position = varTransform.position;
					}else{
						// A stopped source or a destroyed tracker ends the tracking. Keys are gathered
						// first and removed after the loop, because changing a Hashtable while
						// enumerating it throws.
						removalList.Add(kvp.Key);	
					}
				}

				if(removalList.Count > 0){
					for(int i=0; i<removalList.Count; i++){
						_transformTrackers.Remove(removalList[i]);
					}
					removalList.Clear();
				}
				
				yield return null;
			}
			_bTrackingActive = false;
		}
	}
}
