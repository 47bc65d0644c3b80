// Engine stand-in (not Unity): audio - clips are names; every play is reported to the host as ("sound", "<clip> <volume>").
using System.Globalization;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Stand-in constructor: a placeholder clip with a name.
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		// Plays at the start of the first frame after the object wakes, if nothing played it before.
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Played(clip, volume);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Played(clip, volume);
		}

		static void Played(AudioClip clip, float volume)
		{
			if (!ReferenceEquals(clip, null))
			{
				Host.Report("sound", clip.name + " " + volume.ToString("0.###", CultureInfo.InvariantCulture));
			}
		}
	}
}
