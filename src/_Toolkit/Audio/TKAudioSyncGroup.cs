/*
 * Links several playlists so they play in step. The first playlist that calls ActivateSyncGroup
 * becomes primary, since the method only assigns it while it is null, and the primary's current
 * playback time is the SyncTimestamp other playlists start from.
 */
using UnityEngine;
using System.Collections.Generic;

namespace _Toolkit.Audio
{
	public class TKAudioSyncGroup {
		private string _syncGroupName;
		private List<TKAudioPlaylist> _syncPlaylists;

		private TKAudioPlaylist _primaryPlaylist;	// Provides scheduling cues to syncGroup
		public float SyncTimestamp
		{
			get 
			{ 
				// Only valid once a primary exists; PlaySong reads it only after ActivateSyncGroup
				// has returned false, which means a primary was already set.
				return _primaryPlaylist.AudioTimestamp; 
			}
		}
		
		public TKAudioSyncGroup (string groupName, params TKAudioPlaylist[] playlists) {
			_syncGroupName = groupName;
			_syncPlaylists = new List<TKAudioPlaylist> (playlists);
		}
		~TKAudioSyncGroup()
		{
			Debug.Log ("Removing Sync Group");
			_syncPlaylists.Clear ();
		}

		public void AddToGroup (TKAudioPlaylist[] toAdd)
		{
			// Playlists already in the group are skipped, so repeated adds don't create
			// duplicates.
			for (int i = 0; i < toAdd.Length; i++)
			{
				if (!_syncPlaylists.Contains (toAdd[i]))
				{
					_syncPlaylists.Add (toAdd[i]);
				}
			}
		}

		// Tries to activate the sync group by setting the primary
		// (if one doesn't exist)
		public bool ActivateSyncGroup (TKAudioPlaylist primary)
		{
			if (_primaryPlaylist == null)
			{
				_primaryPlaylist = primary;
				return true;
			}
			return false;
		}
	}
}
