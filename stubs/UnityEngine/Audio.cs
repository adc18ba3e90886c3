// Stand-in for the Unity engine's audio parts and WWW: local file:// reads; sound output is a device's part and stays plain (the engine can't be had here).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

	public sealed class AudioClip : Object
	{
		internal AudioClip(float length, AudioDataLoadState loadState)
		{
			this.length = length;
			this.loadState = loadState;
		}

		public float length { get; private set; }
		public AudioDataLoadState loadState { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	// Reads local file:// paths (or plain paths) at once, so it is done as soon as made.
	public sealed class WWW : IDisposable
	{
		readonly string pUrl;
		readonly byte[] pBytes;

		public WWW(string url)
		{
			pUrl = url;
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
			if (!File.Exists(path) && File.Exists(Uri.UnescapeDataString(path))) path = Uri.UnescapeDataString(path);
			if (path.Contains("://")) error = "Unsupported URL: " + url;
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else pBytes = File.ReadAllBytes(path);
		}

		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public byte[] bytes { get { return pBytes ?? new byte[0]; } }
		public string text { get { return pBytes == null ? string.Empty : Encoding.UTF8.GetString(pBytes); } }

		// A plain texture; its size is read from a PNG header, otherwise 0 x 0.
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return new Texture2D(png ? BigEndian(b, 16) : 0, png ? BigEndian(b, 20) : 0) { name = Path.GetFileNameWithoutExtension(pUrl) };
			}
		}

		// A plain clip whose length is read from a WAV or Ogg Vorbis file.
		public AudioClip GetAudioClip(bool threeD, bool stream = false)
		{
			if (pBytes == null) return new AudioClip(0f, AudioDataLoadState.Failed);
			return new AudioClip(ClipLength(pBytes), AudioDataLoadState.Loaded);
		}

		public void Dispose() { }

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		static float ClipLength(byte[] b)
		{
			string head = Encoding.ASCII.GetString(b, 0, Math.Min(4, b.Length));
			if (head == "RIFF")
			{
				int byteRate = 0;
				for (int at = 12; at + 8 <= b.Length;)
				{
					string id = Encoding.ASCII.GetString(b, at, 4);
					int size = BitConverter.ToInt32(b, at + 4);
					if (id == "fmt " && at + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, at + 16);
					if (id == "data") return byteRate > 0 ? (float)(uint)size / byteRate : 0f;
					if (size < 0) break;
					at += 8 + size + (size & 1);
				}
			}
			if (head == "OggS" && b.Length > 28)
			{
				// Sample rate from the identification header, sample count from the last page.
				int packet = 27 + b[26];
				int rate = packet + 16 <= b.Length ? BitConverter.ToInt32(b, packet + 12) : 0;
				for (int at = b.Length - 14; at >= 0 && rate > 0; at--)
				{
					if (b[at] == 'O' && b[at + 1] == 'g' && b[at + 2] == 'g' && b[at + 3] == 'S') return (float)BitConverter.ToInt64(b, at + 6) / rate;
				}
			}
			return 0f;
		}
	}
}
