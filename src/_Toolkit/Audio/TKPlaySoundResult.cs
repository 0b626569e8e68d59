/*
 * Reports the outcome of a play request as two flags that start false; PlaySound3DAtTransform sets
 * only SoundPlayed.
 */
using UnityEngine;

namespace _Toolkit.Audio
{
	[SerializeField]
	public class TKPlaySoundResult {

		public bool SoundPlayed { get; set; }
		public bool SoundScheduled { get; set; }

		public TKPlaySoundResult ()
		{
			this.SoundPlayed = false;
			this.SoundScheduled = false;
		}
	}

}
