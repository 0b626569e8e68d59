/*
 * Two variation modes, Sequential as 0 and Random as 1, matching the ints that TKAudioGroup reads
 * from config.
 */
using UnityEngine;

namespace _Toolkit.Audio
{
	public enum TKAudioVariationMode {
		Sequential = 0,
		Random
	}

}
