// Stand-in for the Master Audio add-on (DarkTonic.MasterAudio): MasterAudio (PlaySound, StopAllOfSound, StopPlaylist, GetGroupInfo), AudioGroupInfo, MasterAudioGroup
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudioGroup
	{
		public float groupMasterVolume = 1f;
	}

	public class AudioGroupInfo
	{
		public MasterAudioGroup Group = new MasterAudioGroup();
	}

	public class MasterAudio : MonoBehaviour
	{
		static readonly Dictionary<string, AudioGroupInfo> groups = new Dictionary<string, AudioGroupInfo>();

		static MasterAudio()
		{
			Host.Resetting += groups.Clear;
		}

		/// <summary>
		/// This only prints the group name and plays no sound, unlike Master Audio, which plays a
		/// clip from that group.
		/// </summary>
		public static void PlaySound(string soundGroupName)
		{
			Host.Print("[sound] " + soundGroupName);
		}

		public static void StopAllOfSound(string soundGroupName)
		{
			Host.Print("[sound stop] " + soundGroupName);
		}

		public static void StopPlaylist()
		{
			Host.Print("[playlist stop]");
		}

		public static AudioGroupInfo GetGroupInfo(string soundGroupName)
		{
			AudioGroupInfo info;
			if (!groups.TryGetValue(soundGroupName, out info))
				groups[soundGroupName] = info = new AudioGroupInfo();
			return info;
		}
	}
}
