/*
 * Acts as a singleton front end for sound effects and music, keeping its state in static
 * collections. InitialiseAudioManager must run before the other static calls. It builds a
 * name-to-clip library from the SFX and music arrays, registers three playlists joined in one sync
 * group, decodes the JSON config from base64 text, and derives sound-group names from the SFX clip
 * names. PlaySound checks a name against those groups, then creates a TKAudioGroup from config on
 * first use or reuses the cached one, and tracks groups by follow transform so they can be stopped
 * per transform. Playlists are looked up by name for triggering, muting, stopping and
 * master-volume changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace _Toolkit.Audio
{
	public class TKAudioManager : MonoBehaviour
	{ //Singleton
		/// <summary>
		/// Set in both Start and InitialiseAudioManager. RegisterPlaylist and TKAudioGroup.Setup
		/// parent new objects under it.
		/// </summary>
		public static TKAudioManager Instance;

		public bool SuppressWarnings = true;
		public TextAsset AudioConfigData;
		
		/// <summary>
		/// All of these static collections are null until InitialiseAudioManager runs, so static
		/// calls made before that throw.
		/// </summary>
		static List<TKAudioSyncGroup> _syncGroups;
		static Hashtable _playlists;
		/// <summary>
		/// Groups that were played with a follow transform, listed per transform so they can be
		/// stopped together.
		/// </summary>
		static Dictionary<Transform, List<TKAudioGroup>> _transformGroups;
		static JSONClass _audioConfig;
		/// <summary>
		/// Clip name to AudioClip for both SFX and music; playlists read music clips from here
		/// through ClipLibrary.
		/// </summary>
		static Hashtable _clipLibrary;
		/// <summary>
		/// Group name to TKAudioGroup: one group per sound name, reused on later plays until a
		/// level load clears the cache.
		/// </summary>
		static Hashtable _activeAudioGroups;

		public AudioClip[] SFXList;
		public AudioClip[] MusicList;

		/// <summary>
		/// Distinct group names; PlaySound ignores any name that is not in this list.
		/// </summary>
		static List<string> _groupNames;

		static float _playlistVolume = 1.0f;
		public static float PlaylistMasterVolume // public/static for now, single channel setup
		{
			get { return _playlistVolume; }
			set {
				_playlistVolume = value;
				// Playing playlists get the new volume at once.
				ApplyVolumeToPlaylists();
			}
		}
		static float _sfxVolume = 1.0f;
		public static float SFXMasterVolume // public/static for now, single channel setup
		{
			get { return _sfxVolume; }
			// Only stores the value; nothing here pushes it to sounds that are already playing.
			set { _sfxVolume = value; }
		}

		internal static Hashtable ClipLibrary {
			get {
				return _clipLibrary;
			}
		}

		// Use this for initialization
		void Start ()
		{
			Instance = this;
		}

		
		public void InitialiseAudioManager()
		{
			// Assigned before RegisterPlaylist, because that method parents each playlist object
			// under Instance.transform.
			Instance = this;
			_clipLibrary = new Hashtable ();
			_activeAudioGroups = new Hashtable ();
			_transformGroups = new Dictionary<Transform, List<TKAudioGroup>> ();
			_syncGroups = new List<TKAudioSyncGroup> ();

			_playlists = new Hashtable ();
			TKAudioPlaylist p1 = RegisterPlaylist ("CommandoA");
			TKAudioPlaylist p2 = RegisterPlaylist ("CommandoB");
			TKAudioPlaylist p3 = RegisterPlaylist ("CommandoC");

			// Links the three playlists so that whichever plays first sets the timestamp the other
			// two start from.
			CreateSyncGroup ("GameplaySync", p1, p2, p3);

			// Parse Audio Config data from file
			_audioConfig = JSONNode.LoadFromBase64(AudioConfigData.text).AsObject;

			// The list starts with SFXList.Length capacity, which is its maximum possible size.
			_groupNames = new List<string> (SFXList.Length);

			for (int i = 0; i < SFXList.Length; i++)
			{
				if(SFXList[i] == null)
				{
					continue;
				} else
				{
					// Hashtable.Add throws on a duplicate key, so two clips with the same name
					// stop initialisation here or at the music loop.
					_clipLibrary.Add(SFXList[i].name, SFXList[i]);
					// GROUP NAMES
					string groupName = SFXList[i].name;
					// Only the first "_" plus two digits is matched, and Replace then removes
					// every occurrence of that text: "hit_01" becomes group "hit". Names
					// containing "shop" keep their suffix.
					Match matched = Regex.Match(SFXList[i].name, @"_[0-9]{2}");

					if (matched.Success && !groupName.Contains("shop"))
					{
						groupName = groupName.Replace(matched.Value, "");
					}
					// Deduplicates, so "hit_01" and "hit_02" both feed the single group "hit".
					if (!_groupNames.Contains(groupName))
						_groupNames.Add (groupName);
				}
			}
			_groupNames.OrderBy(x => x);

			// Add music to dictionary also
			for (int i = 0; i < MusicList.Length; i++)
			{
				if (MusicList[i] == null)
					continue;
				_clipLibrary.Add(MusicList[i].name, MusicList[i]);
			}
		}

		/// <summary>
		/// Unknown playlist names are ignored.
		/// </summary>
		public static void MutePlaylist (string playlistName)
		{
			if (_playlists.ContainsKey (playlistName)) {
				((TKAudioPlaylist)_playlists [playlistName]).Mute ();
			}
		}

		/// <summary>
		/// Unknown playlist names are ignored.
		/// </summary>
		public static void UnmutePlaylist (string playlistName)
		{
			if (_playlists.ContainsKey (playlistName)) {
				((TKAudioPlaylist)_playlists [playlistName]).UnMute ();
			}
		}

		static void ApplyVolumeToPlaylists ()
		{
			// Go through playlists and update volumes to account for MasterVolume change;

			if (_playlists != null)
			{
				foreach (TKAudioPlaylist p in _playlists.Values)
				{
					// Stopped playlists are skipped; they read the master volume again through
					// their Volume property when they next fade in.
					if (p.IsPlaying)
					{
						p.UpdateVolume();
					}
				}
			}
		}

		// This wrapper is for an event call (UI click)
		public void PlaySoundUI(string sfxName)
		{
			PlaySound(sfxName);
		}

		/// <summary>
		/// Hashtable.Add throws when the name is already registered, so callers check _playlists
		/// first, as TriggerPlaylistClip does.
		/// </summary>
		private static TKAudioPlaylist RegisterPlaylist (string playlistName, params string[] baseMusic)
		{
			GameObject go = new GameObject ("Playlist: " + playlistName);
			go.transform.parent = TKAudioManager.Instance.transform;
			go.transform.localPosition = Vector3.zero;

			TKAudioPlaylist playlist = go.AddComponent<TKAudioPlaylist> ();
			playlist.Setup (playlistName);


			_playlists.Add (playlistName, playlist);
			return playlist;
		}

		/// <summary>
		/// Each playlist gets a back-reference to the new group, which PlaySong uses to align its
		/// start time.
		/// </summary>
		private void CreateSyncGroup (string sGroup, params TKAudioPlaylist[] playlists)
		{
			TKAudioSyncGroup tempGroup = new TKAudioSyncGroup (sGroup, playlists);
			_syncGroups.Add (tempGroup);
			for (int i = 0; i < playlists.Length; i++)
			{
				playlists [i].SetSyncGroup (tempGroup);
			}
		}

		/// <summary>
		/// Only groups already created by PlaySound can be stopped; unknown names do nothing.
		/// </summary>
		public static void StopAllOfSound(string soundName)
		{
			// Quick outer method to stop only a certain type from playing
			if (_activeAudioGroups.ContainsKey(soundName))
			{
				TKAudioGroup sound = (_activeAudioGroups[soundName] as TKAudioGroup);
				sound.StopPlaying();
			}
		}

		/// <summary>
		/// Stops the first group of that name for this transform and removes it from the
		/// transform's list. The group stays in _activeAudioGroups for reuse.
		/// </summary>
		public static void StopSoundGroupOfTransform(Transform targetTransform, string soundName)
		{
			if (_transformGroups.ContainsKey(targetTransform))
			{
				List<TKAudioGroup> groups = _transformGroups[targetTransform];
				// Nothing is stopped if no group with that name is attached to the transform.
				TKAudioGroup group = (from p in groups where p.GroupName == soundName select p).FirstOrDefault();
				if (group == null)
					return;
				group.StopPlaying(targetTransform);
				_transformGroups[targetTransform].Remove(group);
			}
		}

		/// <summary>
		/// Stops every group linked to the transform and empties its list; the transform key itself
		/// stays in the dictionary.
		/// </summary>
		public static void StopAllSoundsOfTransform (Transform targetTransform)
		{
			if (_transformGroups.ContainsKey (targetTransform)) {
				List<TKAudioGroup> stopping = _transformGroups [targetTransform];
				for (int i = 0; i < stopping.Count; i++) {
					stopping [i].StopPlaying (targetTransform);
				}
				_transformGroups [targetTransform].Clear ();
			}
		}

		/// <summary>
		/// After a scene load the group cache is emptied, so the next PlaySound of each name builds
		/// a new group from config. This happens only once the manager has been initialised.
		/// </summary>
		void OnLevelWasLoaded (int levelID)
		{
			// Flush all cached sounds
			if (_activeAudioGroups != null)
			{
				_activeAudioGroups.Clear();

				// Sync Groups
				for (int i = 0; i < _syncGroups.Count; i++)
				{
					_syncGroups[i] = null;
				}
				_syncGroups.Clear();
			}
		}
		
		#region Play Sound

		public static void PlaySound(string soundName, Vector3? playPosition = null, Transform followTransform = null)
		{
			// Trimmed so that " hit " still matches group "hit".
			soundName = soundName.Trim();

			if (_groupNames.Contains(soundName))
			{
				TKAudioGroup audioGroup;
				// A cached group is reused, so Setup runs only once per name.
				if (_activeAudioGroups.ContainsKey(soundName))
				{
					audioGroup = (_activeAudioGroups[soundName] as TKAudioGroup);
				}
				else
				{
					// Start new sound group
					if (_audioConfig[soundName] == null)
					{
						// Nothing is cached on this path, so every later call for the same name
						// logs the error again.
						Debug.LogError("Config for " + soundName + " not found");
						return;
					}
					GameObject newAudioGroup = new GameObject("TKAudioGroup: " + soundName);
					audioGroup = newAudioGroup.AddComponent<TKAudioGroup>();
					audioGroup.Setup(soundName, (_audioConfig[soundName] as JSONClass));
					_activeAudioGroups.Add(soundName, audioGroup);
				}

				// Both arguments may be null; the group passes them on to the chosen variation.
				audioGroup.Play(playPosition, followTransform);

				// Only plays with a follow transform are recorded; plays at a fixed position
				// cannot be stopped by transform.
				if (followTransform != null)
				{
					// Cache, add to lookup for easy control/stopping
					if (_transformGroups.ContainsKey(followTransform))
					{
						// Keeps each group at most once per transform, so StopAllSoundsOfTransform
						// stops it only once.
						if (!_transformGroups[followTransform].Contains(audioGroup))
							_transformGroups[followTransform].Add(audioGroup);
					}
					else
					{
						_transformGroups.Add(followTransform, new List<TKAudioGroup>());
						_transformGroups[followTransform].Add(audioGroup);
					}
				}
			}
			else
			{
				// SuppressWarnings is true by default, so unknown names fail silently unless it is
				// turned off.
				if (Instance.SuppressWarnings)
					return;
				Debug.LogWarning("Group Not Found: " + soundName);
			}
		}
		
		/// <summary>
		/// Simple world position version
		/// </summary>
		/// <param name="soundName">Sound name.</param>
		/// <param name="position">Position.</param>
		public static void PlaySound3D(string soundName, Vector3 position)
		{
			PlaySound(soundName, position);
		}
		#endregion

		/// <summary>
		/// Plays at the transform's position; the result says whether the sound's group exists.
		/// </summary>
		public static TKPlaySoundResult PlaySound3DAtTransform(string soundName, Transform transform)
		{
			var result = new TKPlaySoundResult();
			// Computed before the play and based only on whether the group name exists; it is
			// still true when PlaySound logs a missing config, and SoundScheduled stays false.
			result.SoundPlayed = _groupNames.Contains(soundName.Trim());
			PlaySound(soundName, transform.position, null);
			return result;
		}

		public static void PlaySound3DFollowTransform(string sType, Transform sourceTrans = null, float volumePercentage = 1.0f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			// Plays with sourceTrans as the follow transform and no fixed position.
			PlaySound(sType, null, sourceTrans);
		}

		public static void PlaySound3DFollowTransformAndForget(string soundName, Transform transform)
		{
			// Follows the transform and records it, so the sound can be stopped by transform.
			PlaySound(soundName, null, transform);
		}

		public static void PlaySound3DAtTransformAndForget(string soundName, Transform transform)
		{
			// Uses the transform's position at call time and does not record the transform.
			PlaySound(soundName, transform.position, null);
		}

		public static void PlaySound3DAtVector3(string soundName, Vector3 position)
		{
			// Same as PlaySound3D.
			PlaySound(soundName, position);
		}

        private static void Log(string msg)
        {
        }
		#region Playlist Functions

        /// <summary>
        /// Trigger a specific piece of music.  If playlist already exists, the 
        /// assumption is being made that the music piece in question is a part of the playlist,
        /// or is your 'default' base-playlist music piece.  
        /// </summary>
        /// <param name="playlistName">Playlist name.</param>
        /// <param name="musicName">Music name.</param>
        public static void TriggerPlaylistClip(string playlistName, string musicName)
        {
            Log("Triggering music: " + playlistName + " // " + musicName);
            
            TKAudioPlaylist playlist;
            // A playlist that is not known yet is registered on demand.
            if (_playlists.ContainsKey(playlistName))
            {
                playlist = (TKAudioPlaylist)_playlists[playlistName];
            }
            else
            {
                playlist = RegisterPlaylist(playlistName, musicName);
            }
            // PlaySong adds musicName to the playlist's items if it is missing, so a newly
            // registered playlist ends up containing it.
            playlist.PlaySong(musicName);
        }

    	public static void StopPlaylist(string playlistName)
        {
            // Unknown playlist names are ignored.
            if (_playlists.ContainsKey(playlistName))
            {
                TKAudioPlaylist playlist = (TKAudioPlaylist)_playlists[playlistName];
                playlist.Stop();
            }	
        }	
        #endregion
	}
}
