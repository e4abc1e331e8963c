using UnityEngine;

/// <summary>
/// Records the microphone while control is recording. On stop, the part that was recorded becomes
/// the clip of output, the recording's AudioSource, so it plays with the track.
/// </summary>
public class MicrophoneRecord : MonoBehaviour
{
	public AudioSource output;
	public int maxSeconds = 300;
	public int frequency = 44100;
	private string device;
	private AudioClip recording;

	public void Init()
	{
		device = Microphone.devices[0];
	}

	public void StartRecording()
	{
		recording = Microphone.Start(device, false, maxSeconds, frequency);
	}

	public void StopRecording()
	{
		int length = Microphone.GetPosition(device);
		Microphone.End(device);
		float[] data = new float[length * recording.channels];
		recording.GetData(data, 0);
		AudioClip clip = AudioClip.Create("Recording", length, recording.channels, recording.frequency, false);
		clip.SetData(data, 0);
		output.clip = clip;
	}
}
