// The host's part: builds the player scene in code, as loading it does in Unity (objects,
// components, inspector fields, button wiring), delivers the user's actions as NGUI and the
// engine do, and tells what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static control Player;
    public static VisualizerInit Visualizer;
    public static TimeForShowAlert Alert;

    /// <summary>A new scene with the track at trackPath as the assigned clip; it starts on the first Host.Step.</summary>
    public static void Build(string trackPath)
    {
        Host.Clear();
        var root = new GameObject("UI Root");
        root.SetActive(false);

        var camera = Make("Camera", root, typeof(MicrophoneRecord), typeof(AudioListener));
        var snd = Make("snd", root, typeof(AudioSource), typeof(AudioEchoFilter), typeof(AudioDistortionFilter), typeof(AudioReverbFilter), typeof(EffectRack));
        var track = snd.GetComponent<AudioSource>();
        track.clip = new WWW("file://" + trackPath).GetAudioClip(false, false, AudioType.WAV);
        track.clip.name = "track";
        var recs = Make("MicBtn", root, typeof(UISprite), typeof(AudioSource), typeof(UIButton), typeof(BoxCollider));
        camera.GetComponent<MicrophoneRecord>().output = recs.GetComponent<AudioSource>();
        recs.GetComponent<UISprite>().spriteName = "btn_mic@3x";
        var plays = Make("PlayBtnColl", root, typeof(UISprite), typeof(UIButton), typeof(BoxCollider));
        plays.GetComponent<UISprite>().spriteName = "btn_play@3x";
        var pitch = Make("PitchM", root, typeof(UISlider));
        pitch.GetComponent<UISlider>().value = 0.5f;
        var loads = Make("LoadBtn", root, typeof(UIButton), typeof(BoxCollider));
        var recssaves = Make("RecSaved", root, typeof(UIButton), typeof(BoxCollider));
        var forScaleViz = Make("ForScaleViz", root);
        Make("Scale", forScaleViz, typeof(Animator)).GetComponent<Animator>().enabled = false;
        var prefabs = Make("Prefabs", root);
        prefabs.SetActive(false);

        Player = Make("Player", root, typeof(control)).GetComponent<control>();
        Player.camera = camera;
        Player.snd = snd;
        Player.recs = recs;
        Player.plays = plays;
        Player.PitchM = pitch;
        Player.loads = loads;
        Player.recssaves = recssaves;
        Player.Icon = Make("RecIcon", root);
        Player.Icon.SetActive(false);
        Player.ForScaleViz = forScaleViz;
        Player.Prefab = Make("LoadedNotice", prefabs, typeof(UILabel));
        Player.TimerTrack = Make("TimerTrack", root, typeof(UILabel)).GetComponent<UILabel>();
        Player.TimerRealTime = Make("TimerRealTime", root, typeof(UILabel)).GetComponent<UILabel>();
        Player.TimerRealTime.text = "00:00";
        Player.SpriteLegth = Make("Progress", root, typeof(UISprite)).GetComponent<UISprite>();
        EventDelegate.Add(plays.GetComponent<UIButton>().onClick, Player.Played);
        EventDelegate.Add(recs.GetComponent<UIButton>().onClick, Player.Reced);
        EventDelegate.Add(pitch.GetComponent<UISlider>().onChange, Player.Pitch);
        EventDelegate.Add(loads.GetComponent<UIButton>().onClick, Player.Loaded);
        EventDelegate.Add(recssaves.GetComponent<UIButton>().onClick, Player.Recoff);

        foreach (var (name, script) in new[] { ("Delay", typeof(delayButton)), ("Distortion", typeof(distortionButton)), ("Reverb", typeof(reverbButton)) })
        {
            var button = Make(name, root, typeof(UISprite), typeof(BoxCollider), script);
            button.GetComponent<UISprite>().spriteName = "btn@3x";
            Make("Label", button, typeof(UILabel)).GetComponent<UILabel>().color = new Color(0.4f, 0.45f, 0.6f, 1f);
        }

        var visualizer = Make("Visualizer", root, typeof(VisualizerInit));
        Make("Visualizer_element", Make("Visualizer_BG", visualizer, typeof(UISprite)), typeof(UISprite));
        Visualizer = visualizer.GetComponent<VisualizerInit>();
        Visualizer.V_xnum = 16;
        Visualizer.V_ynum = 8;
        Visualizer.V_dark = 0.5f;
        Visualizer.C_down = new Color(0, 0.4f, 1);
        Visualizer.C_up = new Color(1, 0.2f, 0.2f);
        Visualizer.Obj_aud_sor = new[] { snd, recs };
        Visualizer.Obj_aud_list = camera;

        var alertRoot = Make("AlertRoot", root);
        var alert = Make("Alert", alertRoot, typeof(UIPanel));
        Make("FadeBlocker", alertRoot);
        var window = Make("Window", alert, typeof(UITexture));
        Make("Cross", window, typeof(UIButton), typeof(BoxCollider));
        Make("AlertIcon", Make("IconFrame", window), typeof(UITexture));
        Make("Description", window, typeof(UILabel));
        var buttons = Make("Buttons", window);
        Make("GetPro", buttons, typeof(UIButton), typeof(BoxCollider));
        Make("Buy", buttons, typeof(UIButton), typeof(BoxCollider));
        Make("Background", alert, typeof(UIButton), typeof(BoxCollider));
        Alert = alert.AddComponent<TimeForShowAlert>();
        Alert.PanelShop = Make("PanelShop", root, typeof(Shop));
        Alert.LinkPaidVersion = "https://example.com/player-pro";
        Alert.TEST = true;
        Alert.DeltaTime = 10;

        Make("Console", root, typeof(CreateUIPanel));
        root.SetActive(true);
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>One user action, then the frames it takes (3, or the seconds of a wait).</summary>
    public static void Do(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        KeyCode[] keys = new KeyCode[0];
        float seconds = 3 * Time.deltaTime;
        switch (words[0])
        {
            case "open": Player.LoadAudioFile(arg); break;
            case "tap": Tap(arg); break;
            case "slide": GameObject.Find(arg.Split(' ')[0]).GetComponent<UISlider>().value = float.Parse(arg.Split(' ')[1], CultureInfo.InvariantCulture); break;
            case "wait": seconds = float.Parse(arg, CultureInfo.InvariantCulture); break;
            case "key": keys = new[] { Enum.Parse<KeyCode>(arg) }; break;
            case "alert": TimeForShowAlert.EventCallAlert(); break;
            case "leave": Host.Focus(false); break;
            case "return": Host.Focus(true); break;
            case "log": Debug.Log(arg); break;
            case "warn": Debug.LogWarning(arg); break;
            case "error": Debug.LogError(arg); break;
            case "click": GameObject.Find(arg).GetComponent<Button>().onClick.Invoke(); break;
            case "toggle":
                Transform panel = CreateUIPanel.SettingPanel.transform;
                Toggle toggle = Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).GetComponent<Toggle>())
                    .First(t => t != null && t.transform.GetChild(1).GetComponent<Text>().text == arg);
                toggle.isOn = !toggle.isOn;
                break;
            default: Console.WriteLine("unknown action: " + line); break;
        }
        Host.Step(keys);
        for (float t = Time.deltaTime; t < seconds - Time.deltaTime / 2; t += Time.deltaTime)
            Host.Step();
    }

    /// <summary>A touch as NGUI delivers it, to an object whose collider (if it has one) is on.</summary>
    static void Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go.GetComponent<BoxCollider>()?.enabled == false)
            return;
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
    }

    /// <summary>What the screen shows.</summary>
    public static string Screen()
    {
        AudioSource track = Player.snd.GetComponent<AudioSource>(), mic = Player.recs.GetComponent<AudioSource>();
        Transform cells = Visualizer.transform.GetChild(0), rows = CreateUIPanel.LogContainer?.transform, window = Alert.transform.GetChild(0);
        string Effect(string name, bool flag, Behaviour filter) =>
            $"{name} {(flag ? "on" : "off")} (filter {(filter.enabled ? "on" : "off")}, {GameObject.Find(name).GetComponent<UISprite>().spriteName}, label {GameObject.Find(name).transform.GetChild(0).GetComponent<UILabel>().color})";
        return $"player: {Player.TimerRealTime.text} / {Player.TimerTrack.text}  fill {Player.SpriteLegth.fillAmount:0.00}  play [{Player.plays.GetComponent<UISprite>().spriteName}]"
            + $"{(Player.plays.GetComponent<UIButton>().enabled ? "" : " (disabled)")}  mic [{Player.recs.GetComponent<UISprite>().spriteName}]{(Player.Icon.activeSelf ? " REC" : "")}"
            + $"  pitch {track.pitch:0.00}  animator {(Player.ForScaleViz.transform.GetChild(0).GetComponent<Animator>().enabled ? "on" : "off")}\n"
            + $"  track \"{track.clip?.name}\" {track.clip?.length:0.00}s {(track.isPlaying ? "playing" : "stopped")} at {track.time:0.00}s"
            + $"  recording {(mic.clip == null ? "none" : $"{mic.clip.length:0.00}s {(mic.isPlaying ? "playing" : "stopped")}")}"
            + $"  loaded {Player.transform.childCount}  recssaves {(Player.recssaves.activeSelf ? "shown" : "hidden")}\n"
            + $"effects: {Effect("Delay", EffectRack.delay_enabled, track.GetComponent<AudioEchoFilter>())}; {Effect("Distortion", EffectRack.distortion_enabled, track.GetComponent<AudioDistortionFilter>())}; {Effect("Reverb", EffectRack.reverb_enabled, track.GetComponent<AudioReverbFilter>())}\n"
            + $"visualizer: {string.Join(" ", Enumerable.Range(0, Visualizer.V_xnum).Select(i => Enumerable.Range(i * Visualizer.V_ynum, Visualizer.V_ynum).Where(c => c < cells.childCount).Sum(c => cells.GetChild(c).GetComponent<UISprite>().alpha).ToString("0.0", CultureInfo.InvariantCulture)))}\n"
            + $"alert: panel {Alert.GetComponent<UIPanel>().alpha:0.00} window {window.GetComponent<UITexture>().alpha:0.00} blocker {(Alert.transform.parent.GetChild(1).gameObject.activeSelf ? "on" : "off")}"
            + $"  icon {window.GetChild(1).GetChild(0).GetComponent<UITexture>().mainTexture?.name}  text \"{window.GetChild(2).GetComponent<UILabel>().text}\"\n"
            + $"console: rows {rows?.childCount}  last \"{(rows?.childCount > 0 ? rows.GetChild(rows.childCount - 1).GetChild(0).GetComponent<Text>().text : "")}\"  settings {(CreateUIPanel.SettingPanel?.activeSelf == true ? "open" : "closed")}";
    }
}
