/*
 * Plays music through two looping AudioSources on its own GameObject. The first song fades in on
 * the primary source; each later song starts on the idle source and crossfades over 0.5 s, and the
 * two sources swap roles as the active one. Loudness is computed from the playlist volume, the
 * manager's PlaylistMasterVolume and the mute flag each time it is read. When linked to a sync
 * group, the first playlist to play becomes primary, and later ones start at its current playback
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace _Toolkit.Audio
{

	public class TKAudioPlaylist : MonoBehaviour {
		public bool inSyncGroup;
		private float _playlistVolume = 1.0f;
		private bool bMuted = false;

		private string _playlistName;
		private float _playlistTimer;
		private float _playlistLength;

		private string _nextSong;
		private AudioSource _primarySource;
		private AudioSource _secondarySource;
		/// <summary>
		/// Points at either the primary or the secondary source and stays null until the first
		/// PlaySong; IsPlaying and SwitchToNextSong depend on that.
		/// </summary>
		private AudioSource _activeSource;

		private AudioClip _activeClip;

		TKAudioSyncGroup _syncParent;
		public bool DoesPlaylistLoop;

		private List<string> _playlistItems;

		public bool IsPlaying
		{
			get { return _activeSource != null && _activeSource.isPlaying; }
		}

		public float AudioTimestamp
		{
			// Throws before the first song, since _activeSource is still null; the sync group
			// reads this only from its primary playlist.
			get { return _activeSource.time; }
		}

		private float Volume
		{
			// For example, playlist volume 0.8 with master 0.5 gives 0.4, and muted gives 0.
			get { return _playlistVolume * TKAudioManager.PlaylistMasterVolume * (bMuted ? 0f : 1f); }
		}

		public void Setup(string playlistName)
		{
			_playlistName = playlistName;
			_playlistItems = new List<string>();

		}

		public void Setup(string playlistName, params string[] musicItems)
		{
			_playlistName = playlistName;
			_playlistItems = new List<string>(musicItems);
		}
		
		/// <summary>
		/// Plays a song of the list chosen at random; throws on an empty list.
		/// </summary>
		public void PlayRandom()
		{
			PlaySong(_playlistItems[Random.Range(0, _playlistItems.Count)]);
		}

		/*
		 * Playlist will continue to play but will of course be inaudible (master volumed to 0)
		 */
		public void Mute()
		{
			bMuted = true;
			// Pushes the new volume to the sources at once, while playback keeps running.
			UpdateVolume();
		}

		public void UnMute()
		{
			bMuted = false;
			UpdateVolume();
		}

		public void UpdateVolume()
		{
			// Sources are created on the first song, so before that there is nothing to update.
			if (_primarySource == null)
				return;
			_primarySource.volume = Volume;
			// Both sources get the same level. During a crossfade the coroutine overwrites them on
			// the next frame.
			_secondarySource.volume = _primarySource.volume;
		}
		
		public void SetSyncGroup(TKAudioSyncGroup syncGroup)
		{
			_syncParent = syncGroup;
		}

		public void PlaySong(string songName, float startTime = 0)
		{
			// Songs not yet listed are appended, so the list grows with each new name played.
			if (_playlistItems.Contains(songName))
			{
				_nextSong = songName;
			}
			else
			{
				_playlistItems.Add(songName);
				_nextSong = songName;
			}
			
			if (_syncParent != null)
			{
				// Only the first playlist to call this becomes primary and keeps its own
				// startTime. Later ones take the primary's position, e.g. primary at 12.3 s means
				// this song starts at 12.3 s.
				if (!_syncParent.ActivateSyncGroup(this))
				{
					startTime = _syncParent.SyncTimestamp;
				}
				Debug.Log("Playlist is in Sync Group: Setting start timestamp to " + startTime);
			}
			
			SwitchToNextSong(startTime);
		}

		public void Stop()
		{
			// Both sources are stopped, but _activeSource stays set, so the next PlaySong
			// crossfades instead of fading in.
			if (IsPlaying)
			{
				_activeSource.Stop();
				_primarySource.Stop();
				_secondarySource.Stop();
			}
		}
		
		private void SwitchToNextSong(float startTime)
		{
			// if activeclip null, just start playing with/without fade
			if (_activeSource == null)
			{
				// create sources
				_primarySource = gameObject.AddComponent<AudioSource>();
				// Both sources loop, so each song repeats until another song replaces it.
				_secondarySource = gameObject.AddComponent<AudioSource>();

				_primarySource.loop = true;
				_secondarySource.loop = true;
				_activeSource = _primarySource;
				// Clip looked up by name in the manager's library; an unknown name leaves the clip
				// null.
				_activeSource.clip = (TKAudioManager.ClipLibrary[_nextSong] as AudioClip);
				_activeSource.Play();
				// Playback starts first and is then moved to startTime.
				_activeSource.time = startTime;
				StartCoroutine(FadeIn(_activeSource, .5f));
				return;
			}
			
			// Cross fade, swap to active clip, load next song... after cross fade ends
			if (_activeSource == _primarySource)
			{
				// start listening to from sec clip
				_secondarySource.clip = (TKAudioManager.ClipLibrary[_nextSong] as AudioClip);
				// The idle secondary source takes the new song and becomes active, while the
				// primary source fades out.
				_secondarySource.Play();
				_activeSource = _secondarySource;
				_activeSource.time = startTime;
				StartCoroutine(CrossFade(_primarySource, _secondarySource, .5f));
			}
			else
			{
				// Mirror case: the primary source takes the new song and the secondary source
				// fades out.
				_primarySource.clip = (TKAudioManager.ClipLibrary[_nextSong] as AudioClip);
				_primarySource.Play();
				_activeSource = _primarySource;
				_activeSource.time = startTime;
				StartCoroutine(CrossFade(_secondarySource, _primarySource, .5f));
			}			
		}
		
		/// <summary>
		/// Each frame the scale grows by deltaTime/duration, e.g. about 30 frames at 60 fps for 0.5
		/// s. Volume is read each frame, so mute or master changes apply during the fade, and the
		/// final line snaps to exact Volume because the scale can overshoot 1.
		/// </summary>
		IEnumerator FadeIn(AudioSource source, float duration = 1)
		{
			float scalar = 0.0f;
			while (scalar < 1.0f)
			{
				scalar += Time.deltaTime/duration;
				source.volume = scalar * Volume;
				yield return null;
			}
			source.volume = Volume;
		}
		/// <summary>
		/// Mirrored ramps keep the sum of the two source volumes at Volume; at the end the outgoing
		/// source is silenced and stopped.
		/// </summary>
		IEnumerator CrossFade(AudioSource fadingOut, AudioSource fadingIn, float duration = 1.0f)
		{
			float scalar = 0.0f;
			while (scalar < 1.0f)
			{
				scalar += Time.deltaTime/duration;
				fadingOut.volume = (1-scalar) * Volume;
				fadingIn.volume = scalar * Volume;
				yield return null;
			}
			fadingOut.volume = 0f;
			fadingOut.Stop();
			fadingIn.volume = Volume;
		}
	}

}
