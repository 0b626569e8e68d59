using System;

namespace _Toolkit.Audio
{
	// variation modes
	[Serializable]
	public enum TKAudioVariationMode {
		/// <summary>
		/// The order of these values sets their serialized integer values.
		/// </summary>
		Normal,
		LoopedChain,
		Dialog
	}

	[Serializable]
	public enum TKAudioVariationSequence {
		Randomized,
		TopToBottom
	}
}
