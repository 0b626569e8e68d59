using UnityEngine;

namespace _Toolkit.Audio
{
	/// <summary>
	/// Config stores these as integers, so reordering changes how existing data is read.
	/// </summary>
	public enum TKAudioVariationSequence {
		TopToBottom = 0,		// Go through list and sum weighting til random out of range found
		Random
	}
}
