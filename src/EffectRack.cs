using UnityEngine;

/// <summary>
/// Sits beside the track's AudioSource. The effect buttons set the static flags; each frame they
/// switch the track's echo, distortion and reverb filters.
/// </summary>
public class EffectRack : MonoBehaviour
{
	public static bool delay_enabled;
	public static bool distortion_enabled;
	public static bool reverb_enabled;

	void Update()
	{
		GetComponent<AudioEchoFilter>().enabled = delay_enabled;
		GetComponent<AudioDistortionFilter>().enabled = distortion_enabled;
		GetComponent<AudioReverbFilter>().enabled = reverb_enabled;
	}
}
