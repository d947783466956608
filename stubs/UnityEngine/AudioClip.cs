// Stand-in for UnityEngine.AudioClip: a named clip whose length comes from a PCM WAV header when it has one.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }

		// length = data bytes / byte rate of a RIFF/WAVE file; other or blank data gives length 0.
		internal static AudioClip FromBytes(string name, byte[] data)
		{
			AudioClip clip = new AudioClip { name = name };
			if (data != null && data.Length >= 44 && data[0] == (byte)'R' && data[8] == (byte)'W')
			{
				int byteRate = System.BitConverter.ToInt32(data, 28);
				if (byteRate > 0) clip.length = (float)(data.Length - 44) / byteRate;
			}
			return clip;
		}
	}
}
