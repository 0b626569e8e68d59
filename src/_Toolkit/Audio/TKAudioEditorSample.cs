/*
 * Plays one clip in the editor: PlaySample adds an AudioSource to this GameObject, sets pitch and
 * volume from the JSON settings (either a base value plus a random offset or the random range
 * alone), and starts playback. A coroutine then waits for the source to stop and destroys the
 * whole GameObject, so each sample object is used for one clip.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

namespace _Toolkit.Audio
{

	[ExecuteInEditMode]
	public class TKAudioEditorSample : MonoBehaviour {

		AudioSource source;

		public void PlaySample(AudioClip clip, JSONClass settings)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			// Process settings

			// Pitch
			if(settings["PitchMode"].AsInt == (int)TKPitchAddMode.AddToClipPitch)
			{
				// Base pitch plus a random offset, e.g. Pitch 1.0 with RandomPitchMin -0.1 and
				// RandomPitchMax 0.1 gives a pitch between 0.9 and 1.1.
				source.pitch = settings["Pitch"].AsFloat + UnityEngine.Random.Range(settings["RandomPitchMin"].AsFloat, settings["RandomPitchMax"].AsFloat);
			} else
			{
				// In any other mode the random range alone sets the pitch, so its bounds must
				// already be real pitch values.
				source.pitch = UnityEngine.Random.Range(settings["RandomPitchMin"].AsFloat, settings["RandomPitchMax"].AsFloat);
			}

			// Volume
			if(settings["VolumeMode"].AsInt == (int)TKRandomVolumeMode.AddToClipVolume)
			{
				source.volume = settings["Volume"].AsFloat + UnityEngine.Random.Range(settings["RandomVolumeMin"].AsFloat, settings["RandomVolumeMax"].AsFloat);
			} else
			{
				source.volume = UnityEngine.Random.Range(settings["RandomVolumeMin"].AsFloat, settings["RandomVolumeMax"].AsFloat);
			}

			source.Play();
			StartCoroutine(DestroyOnEnd());
		}

		IEnumerator DestroyOnEnd()
		{
	
			// Polled once per frame; the loop ends when the source is no longer playing.
			while (source.isPlaying)
			{
				yield return null;
			}

			// DestroyImmediate is used because Destroy is not allowed in edit mode.
			DestroyImmediate(this.gameObject);
		}
	}

}
