/*
 * Keeps a list of AudioBlend entries, each holding a source name and a start and end range; the
 * constructor creates the list empty, and AddBlend and UpdateBlend take the values for one blend
 * and a weighting.
 */
using UnityEngine;

namespace _Toolkit.Audio
{
	public class TKAudioBlendContainer
	{
		struct AudioBlend {
			
			string musicSource;
			float rangeStart;
			float rangeEnd;
		}


		private System.Collections.Generic.List<AudioBlend> _blends;
		

		public TKAudioBlendContainer (){
			_blends = new System.Collections.Generic.List<AudioBlend>();

		}

		public void AddBlend(string sourceName, float rangeStart, float rangeEnd)
		{
		}

		void UpdateBlend(float newWeighting)
		{
		}
	}

}
