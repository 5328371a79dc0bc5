// Stand-in for the Unity engine: sound and saved preferences. There is no sound device: what plays is
// recorded by name (Engine.TakeSounds), and a playing source keeps its place in the clip as time goes on.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }

		public int frequency { get; private set; }

		public static AudioClip Create(string theName, int theLengthSamples, int theChannels, int theFrequency, bool theStream)
		{
			return new AudioClip { name = theName, samples = theLengthSamples, frequency = theFrequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		private bool isStarted;
		private double itsStartTime;

		private double itsPlayedSamples => (Time.itsTime - itsStartTime) * clip.frequency;

		public bool isPlaying => isStarted && (loop || itsPlayedSamples < clip.samples);

		public int timeSamples => isPlaying ? (int)(itsPlayedSamples % clip.samples) : 0;

		public void Play()
		{
			isStarted = true;
			itsStartTime = Time.itsTime;
			Engine.itsSounds.Add(clip.name);
		}

		public void Stop()
		{
			isStarted = false;
		}

		/// <summary>
		/// Unity plays the clip at the source volume times theVolumeScale; here only the clip's
		/// name is recorded.
		/// </summary>
		public void PlayOneShot(AudioClip theClip, float theVolumeScale)
		{
			Engine.itsSounds.Add(theClip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	//ユーザーのホームの下のファイルに、書くたびに保存する
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> itsValues;

		private static string itsPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "prefs");

		private static Dictionary<string, int> Values()
		{
			if (itsValues == null)
			{
				itsValues = new Dictionary<string, int>();
				if (File.Exists(itsPath))
				{
					foreach (string aLine in File.ReadAllLines(itsPath))
					{
						string[] aPair = aLine.Split('=');
						if (aPair.Length == 2 && int.TryParse(aPair[1], out int aValue))
						{
							itsValues[aPair[0]] = aValue;
						}
					}
				}
			}
			return itsValues;
		}

		public static int GetInt(string theKey, int theDefaultValue)
		{
			return Values().TryGetValue(theKey, out int aValue) ? aValue : theDefaultValue;
		}

		/// <summary>
		/// Each call rewrites the whole file as key=value lines, whereas Unity keeps changes in
		/// memory until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string theKey, int theValue)
		{
			Values()[theKey] = theValue;
			Directory.CreateDirectory(Path.GetDirectoryName(itsPath));
			var aLines = new List<string>();
			foreach (KeyValuePair<string, int> aPair in itsValues)
			{
				aLines.Add(aPair.Key + "=" + aPair.Value);
			}
			File.WriteAllLines(itsPath, aLines);
		}
	}
}
