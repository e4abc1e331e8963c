/*
 * Drives an audio player with microphone recording: it plays and pauses the track source and the
 * mic source together, turns recording on and off through MicrophoneRecord, loads a user file into
 * the track source, and shows total and elapsed time on labels. The static EventTime action,
 * filled in Start, refreshes the total-time label and pauses any playback; Loaded and the load
 * coroutine invoke it, so Start must run first or the invoke meets a null delegate. The fields mm
 * and ss are shared by TimeTrack, Played, Reced and the recording timer in Update, and each
 * overwrites them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class control : MonoBehaviour
{
    /// <summary>
    /// Minutes and seconds as floats; whichever of TimeTrack or Update runs last leaves its values
    /// here.
    /// </summary>
    private float mm;
    private float ss;

    public GameObject Prefab;
    private const string tempMP3filename = "temp.mp3";

    public GameObject bkg;

    public GameObject camera;
    public GameObject snd;
    public GameObject MicSnd;
    public GameObject PitchM;
    public GameObject loads;
    public GameObject plays;
    public GameObject recs;
    public GameObject recssaves;
    public GameObject Icon;
    public UILabel TimerTrack;
    public UILabel TimerRealTime;
    public UISprite SpriteLegth;
    public float K;
    public string state;
    private bool chosed;
    public bool playing;
    public bool loading;
    /// <summary>
    /// Static so the effect buttons can read it as control.recing without a reference to this
    /// object.
    /// </summary>
    public static bool recing;

    private Vector3 vectorDown;
    private Vector3 vectorUp;

    public static System.Action EventTime;

    public float[] smpl;
    public GameObject ForScaleViz;

    public string playSpriteName;
    public string pauseSpriteName;
    public UISlider ui_progress;
    public UIButton ui_open;
    public GameObject fileDialog_prefab;
    public GameObject dialog_root;
    public GameObject loadProgress_prefab;

    // попап загрузки файла
    UILoadingProgress progress_dialog;

    private float currentTime;
    private float totalTime;
    static Dictionary<string, int> iv;

    void Start()
    {
        camera.GetComponent<MicrophoneRecord>().Init();
        // The record button's object also carries the AudioSource that plays back next to the
        // track.
        MicSnd = recs;
        state = "stop";
        loading = false;
        playing = false;
        recing = false;
        TimerTrack.text = TimeTrack(snd.GetComponent<AudioSource>(), false);
        Debug.Log(snd.GetComponent<AudioSource>().clip.length);
        // After a clip change this shows the new total length, and if the player was playing,
        // Played flips it to paused.
        EventTime += () =>
        {
            TimerTrack.text = TimeTrack(snd.GetComponent<AudioSource>(), false);
            if (playing)
            {
                Played();
            }
        };
    }

    public void Played()
    {
        playing = !playing;
        if (playing)
        {
            ForScaleViz.transform.GetChild(0).GetComponent<Animator>().enabled = true;
            TimerTrack.text = TimeTrack(snd.GetComponent<AudioSource>(), false);
            mm = 0;
            ss = 0;
            // smpl first takes the track samples and is then replaced by the mic samples when a
            // mic clip exists, so it ends up holding mic data in that case.
            smpl = new float[snd.GetComponent<AudioSource>().clip.samples];
            snd.GetComponent<AudioSource>().clip.GetData(smpl, 0);
            if (MicSnd.GetComponent<AudioSource>().clip != null)
            {
                smpl = new float[MicSnd.GetComponent<AudioSource>().clip.samples];
                MicSnd.GetComponent<AudioSource>().clip.GetData(smpl, 0);
            }
            snd.GetComponent<AudioSource>().Play();
            MicSnd.GetComponent<AudioSource>().Play();
            plays.GetComponent<UISprite>().spriteName = "btn_pause@3x";
            state = "play";
        }
        else
        {
            MicSnd.GetComponent<AudioSource>().Pause();
            snd.GetComponent<AudioSource>().Pause();
            plays.GetComponent<UISprite>().spriteName = "btn_play@3x";
            state = "pause";
            ForScaleViz.transform.GetChild(0).GetComponent<Animator>().enabled = false;
            // Resets the scale so the visualizer child does not stay at the size the animation
            // left it when disabled.
            ForScaleViz.transform.GetChild(0).localScale = Vector3.one;
        }
    }

    public void Loaded()
    {

        GameObject GO = Instantiate(Prefab);
        GO.transform.localScale = Vector3.one;
        GO.transform.position = Vector2.zero;
        GO.transform.parent = gameObject.transform;
        EventTime();
    }

    /// <summary>
    /// With RealTime false it reads the clip length and clears the progress fill; with true it
    /// reads the play position. Example: 125.7 s gives ss 5.7 and mm 2.095, shown as "02:05".
    /// </summary>
    private string TimeTrack(AudioSource AS, bool RealTime)
    {
        if (!RealTime)
        {
            mm = 0;
            ss = 0;
            SpriteLegth.fillAmount = 0;
            ss = AS.clip.length % 60;
            mm = AS.clip.length / 60;
        }
        else
        {
            ss = AS.time % 60;
            mm = AS.time / 60;
        }


        return ((int)mm).ToString("00") + ":" + ((int)ss).ToString("00");
    }

    public void Reced()
    {
        // Pauses playback first so both sources are stopped before recording starts.
        if (state == "play")
        {
            Played();
        }

        recing = !recing;
        if (recing)
        {
            // Zeroing mm and ss lets the timer in Update count up from 00:00.
            mm = 0;
            ss = 0;
            TimerTrack.text = "RECORDING";
            SpriteLegth.fillAmount = 0;
            Icon.SetActive(true);
            camera.GetComponent<MicrophoneRecord>().StartRecording();
            // The play button is looked up by the name "PlayBtnColl" and stays disabled for as
            // long as recording runs.
            GameObject.Find("PlayBtnColl").GetComponent<UIButton>().enabled = false;
            playing = false;
            snd.GetComponent<AudioSource>().Stop();
            state = "stop";
            recs.GetComponent<UISprite>().spriteName = "btn_mic_stop@3x";
        }
        else
        {
            camera.GetComponent<MicrophoneRecord>().StopRecording();
            GameObject.Find("PlayBtnColl").GetComponent<UIButton>().enabled = true;
            playing = false;
            snd.GetComponent<AudioSource>().Stop();
            state = "stop";
            recs.GetComponent<UISprite>().spriteName = "btn_mic@3x";
            plays.GetComponent<UISprite>().spriteName = "btn_play@3x";
            Icon.SetActive(false);
            TimerRealTime.text = "00:00";
        }
    }

    public void Recoff()
    {
        recssaves.SetActive(false);
    }

    public void Pitch()
    {
        // With the slider value from 0 to 1 this gives pitch 0.5 to 1.5; the midpoint 0.5 gives
        // normal pitch 1.0.
        snd.GetComponent<AudioSource>().pitch = PitchM.GetComponent<UISlider>().value + 0.5f;
    }

    void ShowLoadProgressPopup(string path)
    {
        // Loading starts only when the popup's onShow fires, so the popup is visible before the
        // file is read.
        progress_dialog = NGUITools.AddChild(dialog_root, loadProgress_prefab).GetComponent<UILoadingProgress>();
        EventDelegate.Add(progress_dialog.onShow, () =>
        {
            LoadAudioFile(path);
        });
    }

    /// <summary>
    /// Listener method to load audio from the given path
    /// </summary>
    public void LoadAudioFile(string path)
    {
        StartCoroutine(LoadAudioFileCoroutine(path));

    }

    /// <summary>
    /// Loads the audio stored at the given path asynchronously
    /// </summary>
    /// <returns>Enumerator for ending the function</returns>
    IEnumerator LoadAudioFileCoroutine(string path)
    {
        // Three file URL prefixes are tried in turn, moving on only when the previous request
        // reports an error; each error is logged.
        WWW www = new WWW("file: //" + path);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);

            www = new WWW("file://" + path);
            yield return www;

            if (www.error != null)
            {
                Debug.Log(www.error);

                www = new WWW("file:///" + path);
                yield return www;

                if (www.error != null)
                {
                    Debug.Log(www.error);
                }
            }
        }


        AudioType type;

        // The extension is taken after the last dot in lower case, so "MP3" reads as "mp3"; a
        // path with no dot gives UNKNOWN.
        switch (path.Substring(path.LastIndexOf(".") + 1).ToLower())
        {
            case "mp3":
                type = AudioType.MPEG;
                break;
            case "wav":
                type = AudioType.WAV;
                break;
            default:
                type = AudioType.UNKNOWN;
                break;
        }

        if (www.error == null)
        {

            // The clip is assigned as a stream before it is ready; EventTime pauses the old
            // playback at once and runs again below to show the total time of the ready clip.
            snd.GetComponent<AudioSource>().clip = www.GetAudioClip(false, true, type);
            EventTime();
            // A frame is yielded only when the progress in thousandths is a multiple of ten: 0.51
            // gives 510 and yields, while 0.503 gives 503 and loops again at once.
            while (www.progress < 1)
            {
                if ((int)(www.progress * 1000) % 10 == 0)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // Polls once per frame until the streamed clip reports it can play.
            while (!snd.GetComponent<AudioSource>().clip.isReadyToPlay)
            {
                yield return new WaitForEndOfFrame();
            }
            EventTime();

            // The clip takes the full path as its name only when progress is exactly 1.
            if (www.progress == 1)
            {
                snd.GetComponent<AudioSource>().clip.name = path;

                Debug.Log("Player: file " + path + " opened");
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    /// <summary>
    /// Copies the track's samples into smpl; the yield only ends the iteration.
    /// </summary>
    IEnumerator Viz()
    {
        smpl = new float[snd.GetComponent<AudioSource>().clip.samples];
        snd.GetComponent<AudioSource>().clip.GetData(smpl, 0);
        if (state != "play")
        {
            yield return null; 
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // While playing, the fill is position over length, so 30 s into a 120 s clip gives 0.25.
        if (playing)
        {
            TimerRealTime.text = TimeTrack(snd.GetComponent<AudioSource>(), true);
            SpriteLegth.fillAmount = snd.GetComponent<AudioSource>().time / snd.GetComponent<AudioSource>().clip.length;

        }
        // Frame times add up in ss and carry into mm at 60; e.g. ss 59.98 plus 0.03 gives 0.01 and
        // mm goes up by one.
        if (recing)
        {
            ss += Time.deltaTime;
            if (ss >= 60)
            {
                ss -= 60;
                mm++;
            }
            TimerRealTime.text = ((int)mm).ToString("00") + ":" + ((int)ss).ToString("00");
        }
    }
}
