// Stand-in for the AndroidAudioBypass plug-in, Android's low-latency audio path (a device): the
// game uses it only when Application.platform is Android, so here it just plays its clip.
using UnityEngine;

namespace AndroidAudioBypass
{
	public class BypassAudioSource : MonoBehaviour
	{
		public float m_volume = 1;
		public AudioClip clip;

		public void Play()
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source != null) source.PlayOneShot(clip, m_volume);
		}
	}
}
