/*
 * Exercises the player scene: the track's time text, opening WAV, MP3 and unreadable files, play
 * and pause of the track and recording sources, recording, the pitch slider, loading a prefab, and
 * quitting with Escape. Times are checked as mm:ss strings, e.g. long.mp3 shows "01:05".
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    AudioSource Track => Scene.Player.snd.GetComponent<AudioSource>();
    AudioSource Recording => Scene.Player.recs.GetComponent<AudioSource>();

    [Fact]
    public void StartShowsTheTrackTotalTime()
    {
        // track.wav, which SceneTest builds the scene with, shows 00:03 as its total time.
        Assert.Equal("00:03", Scene.Player.TimerTrack.text);
    }

    [Fact]
    public void OpenSetsTheClipAndTimeOfWavAndMp3_AndKeepsTheClipOnAFileItCantRead()
    {
        Do("open " + Data("long.mp3"));
        Assert.Equal("01:05", Scene.Player.TimerTrack.text);
        Assert.Equal(Data("long.mp3"), Track.clip.name);

        Do("open " + Data("short.wav"));
        Assert.Equal("00:01", Scene.Player.TimerTrack.text);
        Assert.Equal(Data("short.wav"), Track.clip.name);

        // A path that cannot be read must leave the earlier clip and time text unchanged.
        Do("open /no/such/file.wav");
        Assert.Equal(Data("short.wav"), Track.clip.name);
        Assert.Equal("00:01", Scene.Player.TimerTrack.text);
    }

    [Fact]
    public void PlayButtonTogglesBothSources_TimeFillAndAnimator_AndPlayResumesAfterPause()
    {
        Do("tap PlayBtnColl", "wait 1");
        Assert.True(Track.isPlaying);
        Assert.Equal("btn_pause@3x", Scene.Player.plays.GetComponent<UISprite>().spriteName);
        Assert.Equal("00:01", Scene.Player.TimerRealTime.text);
        // One second into a track whose total shows 00:03, the fill is about a third, hence the
        // range 0.33 to 0.4.
        Assert.InRange(Scene.Player.SpriteLegth.fillAmount, 0.33f, 0.4f);
        Assert.True(Scene.Player.ForScaleViz.transform.GetChild(0).GetComponent<Animator>().enabled);

        Do("tap PlayBtnColl");
        float paused = Track.time;
        Assert.False(Track.isPlaying);
        Assert.Equal("btn_play@3x", Scene.Player.plays.GetComponent<UISprite>().spriteName);
        Assert.False(Scene.Player.ForScaleViz.transform.GetChild(0).GetComponent<Animator>().enabled);

        Do("wait 1", "tap PlayBtnColl");
        // After resuming, the time must be within 0.1 s of where it paused, so the 1 s wait while
        // paused did not advance it.
        Assert.InRange(Track.time, paused, paused + 0.1f);
    }

    [Fact]
    public void RecordDisablesPlay_CountsFrameTime_AndTheRecordingPlaysWithTheTrack()
    {
        Do("tap MicBtn");
        Assert.Equal("RECORDING", Scene.Player.TimerTrack.text);
        Assert.False(Find<UIButton>("PlayBtnColl").enabled);
        Do("tap PlayBtnColl", "wait 2");
        Assert.False(Track.isPlaying);
        // Play is disabled while recording, so the track stays silent while TimerRealTime counts
        // the 2 s wait.
        Assert.Equal("00:02", Scene.Player.TimerRealTime.text);

        Do("tap MicBtn");
        Assert.True(Find<UIButton>("PlayBtnColl").enabled);
        // The recording's clip covers the 2 s recorded, allowing up to 0.2 s more.
        Assert.InRange(Recording.clip.length, 2f, 2.2f);
        Assert.Equal("00:00", Scene.Player.TimerRealTime.text);

        Do("tap PlayBtnColl");
        Assert.True(Track.isPlaying);
        Assert.True(Recording.isPlaying);
    }

    [Fact]
    public void PitchSliderSetsPitchFromHalfToOneAndAHalf()
    {
        Do("slide PitchM 0.2");
        // A slider value of 0.2 over the range 0.5 to 1.5 gives 0.5 + 0.2 = 0.7, checked to three
        // decimals.
        Assert.Equal(0.7f, Track.pitch, 3);
    }

    [Fact]
    public void LoadedAddsThePrefabUnderThePlayerAndRefreshesTheTime()
    {
        // Clearing the time text first shows that loading writes it again.
        Scene.Player.TimerTrack.text = "";
        Do("tap LoadBtn");
        Assert.Equal("LoadedNotice(Clone)", Scene.Player.transform.GetChild(0).name);
        Assert.Equal("00:03", Scene.Player.TimerTrack.text);
    }

    [Fact]
    public void RecoffHidesTheSavedPanel_AndEscapeQuits()
    {
        Do("tap RecSaved");
        Assert.False(Scene.Player.recssaves.activeSelf);
        Do("key Escape");
        Assert.False(Host.running);
    }
}
