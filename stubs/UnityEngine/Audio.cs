// Stand-in for Unity's audio (UnityEngine): clips hold float samples, sources move their play
// position on with frame time and pitch, spectra are computed from the samples, WWW reads local
// files, and Microphone is one stand-in device. No sound is played and no effect is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN, MPEG, WAV }

    public enum FFTWindow { BlackmanHarris }

    public sealed class AudioClip : Object
    {
        internal float[] data;
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public int samples => data.Length / channels;
        public float length => (float)samples / frequency;
        public bool isReadyToPlay => true;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool GetData(float[] buffer, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, start, buffer, 0, Math.Min(buffer.Length, data.Length - start));
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(buffer, 0, data, start, Math.Min(buffer.Length, data.Length - start));
            return true;
        }

        /// <summary>Decodes a 16-bit PCM WAV file.</summary>
        internal static AudioClip FromWav(byte[] bytes)
        {
            if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
                throw new FormatException("not a WAV file");
            int channels = 0, rate = 0;
            for (int at = 12; at + 8 <= bytes.Length; at += 8 + BitConverter.ToInt32(bytes, at + 4) + (BitConverter.ToInt32(bytes, at + 4) & 1))
            {
                string id = Encoding.ASCII.GetString(bytes, at, 4);
                if (id == "fmt ")
                {
                    if (BitConverter.ToInt16(bytes, at + 8) != 1 || BitConverter.ToInt16(bytes, at + 22) != 16)
                        throw new FormatException("only 16-bit PCM WAV is read");
                    channels = BitConverter.ToInt16(bytes, at + 10);
                    rate = BitConverter.ToInt32(bytes, at + 12);
                }
                else if (id == "data" && channels > 0)
                {
                    int count = Math.Min(BitConverter.ToInt32(bytes, at + 4), bytes.Length - at - 8) / 2;
                    AudioClip clip = Create("", count / channels, channels, rate, false);
                    for (int i = 0; i < clip.data.Length; i++)
                        clip.data[i] = BitConverter.ToInt16(bytes, at + 8 + 2 * i) / 32768f;
                    return clip;
                }
            }
            throw new FormatException("WAV file without fmt and data chunks");
        }

        /// <summary>Decodes MPEG audio through NLayer.</summary>
        internal static AudioClip FromMp3(byte[] bytes)
        {
            using var mpeg = new NLayer.MpegFile(new MemoryStream(bytes));
            var samples = new List<float>();
            var buffer = new float[4096];
            for (int read; (read = mpeg.ReadSamples(buffer, 0, buffer.Length)) > 0;)
                samples.AddRange(buffer.Take(read));
            if (samples.Count == 0)
                throw new FormatException("no MPEG audio");
            return new AudioClip { channels = mpeg.Channels, frequency = mpeg.SampleRate, data = samples.ToArray() };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip current;
        public float volume = 1, pitch = 1, time;
        public bool isPlaying { get; private set; }

        /// <summary>A new clip stops the source, as in Unity.</summary>
        public AudioClip clip
        {
            get => current;
            set { current = value; Stop(); }
        }

        /// <summary>Plays from the current position, so play after pause resumes.</summary>
        public void Play() => isPlaying = current != null;
        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
                return;
            time += deltaTime * pitch;
            if (time >= current.length)
                Stop();
        }

        /// <summary>The sample n places after the play position, on that channel; zero when not playing.</summary>
        internal float Sample(int channel, int n)
        {
            if (!isPlaying)
                return 0;
            int index = (int)(time * current.frequency) + n;
            return index < current.samples ? current.data[index * current.channels + Math.Min(channel, current.channels - 1)] : 0;
        }

        public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) => Spectrum(numSamples, n => Sample(channel, n));

        /// <summary>
        /// Magnitudes of a DFT over 2 * numSamples samples from the play position, Blackman-Harris
        /// windowed: numSamples bins from 0 up to half the sample rate.
        /// </summary>
        internal static float[] Spectrum(int numSamples, Func<int, float> sample)
        {
            int size = 2 * numSamples;
            var x = new double[size];
            var cos = new double[size];
            var sin = new double[size];
            for (int i = 0; i < size; i++)
            {
                double a = 2 * Math.PI * i / (size - 1);
                x[i] = sample(i) * (0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a));
                cos[i] = Math.Cos(2 * Math.PI * i / size);
                sin[i] = Math.Sin(2 * Math.PI * i / size);
            }
            var bins = new float[numSamples];
            for (int k = 0; k < numSamples; k++)
            {
                double re = 0, im = 0;
                for (int i = 0; i < size; i++)
                {
                    re += x[i] * cos[k * i % size];
                    im -= x[i] * sin[k * i % size];
                }
                bins[k] = (float)(Math.Sqrt(re * re + im * im) / size);
            }
            return bins;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        /// <summary>The spectrum of all playing sources mixed by their volume.</summary>
        public static float[] GetSpectrumData(int numSamples, int channel, FFTWindow window)
        {
            List<AudioSource> sources = GameObject.Active<AudioSource>().ToList();
            return AudioSource.Spectrum(numSamples, n => sources.Sum(source => source.Sample(channel, n) * source.volume));
        }
    }

    public sealed class AudioEchoFilter : Behaviour
    {
    }

    public sealed class AudioDistortionFilter : Behaviour
    {
    }

    public sealed class AudioReverbFilter : Behaviour
    {
    }

    /// <summary>Reads file:// URLs at once; a malformed URL or a file that can't be read sets error.</summary>
    public sealed class WWW : YieldInstruction
    {
        readonly byte[] bytes;
        public string error { get; }
        public float progress => 1;

        public WWW(string url)
        {
            if (!url.StartsWith("file://"))
            {
                error = "Malformed URL: " + url;
                return;
            }
            try
            {
                bytes = File.ReadAllBytes(url.Substring("file://".Length));
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>Decodes the file; a type it can't decode throws.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) =>
            audioType == AudioType.WAV ? AudioClip.FromWav(bytes)
            : audioType == AudioType.MPEG ? AudioClip.FromMp3(bytes)
            : throw new NotSupportedException("can't decode audio of type " + audioType);
    }

    /// <summary>
    /// One stand-in device. Its clip fills as frame time passes, with the first channel of the WAV
    /// file named by the setting UNITY_MICROPHONE_WAV (taken as it is, not resampled), else silence.
    /// </summary>
    public static class Microphone
    {
        static AudioClip recording;
        static float[] input;
        static float startTime;
        static int filled;

        public static string[] devices => new[] { "Stand-in microphone" };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            string wav = Environment.GetEnvironmentVariable("UNITY_MICROPHONE_WAV");
            AudioClip source = string.IsNullOrEmpty(wav) ? null : AudioClip.FromWav(File.ReadAllBytes(wav));
            input = source == null ? new float[0] : source.data.Where((_, i) => i % source.channels == 0).ToArray();
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            startTime = Time.time;
            filled = 0;
            return recording;
        }

        public static int GetPosition(string deviceName) =>
            recording == null ? 0 : Math.Min((int)((Time.time - startTime) * recording.frequency), recording.samples);

        public static void End(string deviceName) => recording = null;

        internal static void Advance()
        {
            int position = GetPosition(null);
            if (position <= filled)
                return;
            if (filled < input.Length)
                Array.Copy(input, filled, recording.data, filled, Math.Min(position, input.Length) - filled);
            filled = position;
        }
    }
}
