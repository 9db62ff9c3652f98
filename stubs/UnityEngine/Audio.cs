// Stand-in for Unity's audio (there is no sound device): AudioClip data, AudioSource state, Play logged.
using System.Globalization;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		internal AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true;
		bool m_Playing;
		double m_Started;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public float spatialBlend { get; set; }
		public float spread { get; set; }
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }

		// Playing from Play until Stop, or until the clip's length has passed in game time when not looping.
		public bool isPlaying { get { return m_Playing && m_Clip != null && (m_Loop || Time.s_Time - m_Started < m_Clip.length); } }

		public void Play()
		{
			if (m_Clip == null) return;
			m_Playing = true;
			m_Started = Time.s_Time;
			Debug.Log("Audio: play " + m_Clip.name + " volume " + m_Volume.ToString("0.##", CultureInfo.InvariantCulture) + (m_Mute ? " muted" : "") + (m_Loop ? " loop" : ""));
		}

		public void Stop() { m_Playing = false; }
	}
}
