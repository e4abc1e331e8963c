/*
 * For each of the Delay, Distortion and Reverb buttons, checks that a tap flips the EffectRack
 * flag together with the matching filter on the track, the button sprite and the label colour, and
 * that each tap counts one advert. While recording, after a MicBtn tap, the tap still switches the
 * effect on but shows no advert.
 */
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    [Theory]
    [InlineData("Delay")]
    [InlineData("Distortion")]
    [InlineData("Reverb")]
    public void TapSwitchesFlagFilterSpriteAndLabel_WithOneAdvertATapUnlessRecording(string button)
    {
        GameObject track = Scene.Player.snd;
        (bool flag, bool filter) State() => button switch
        {
            "Delay" => (EffectRack.delay_enabled, track.GetComponent<AudioEchoFilter>().enabled),
            "Distortion" => (EffectRack.distortion_enabled, track.GetComponent<AudioDistortionFilter>().enabled),
            _ => (EffectRack.reverb_enabled, track.GetComponent<AudioReverbFilter>().enabled),
        };

        Do("tap " + button);
        Assert.Equal((true, true), State());
        Assert.Equal("btn_focus@3x", Find<UISprite>(button).spriteName);
        Assert.Equal(Color.white, GameObject.Find(button).transform.GetChild(0).GetComponent<UILabel>().color);
        Assert.Equal(1, adverts);

        Do("tap " + button);
        Assert.Equal((false, false), State());
        Assert.Equal("btn@3x", Find<UISprite>(button).spriteName);
        Assert.Equal(new Color(0.4f, 0.45f, 0.6f, 1f), GameObject.Find(button).transform.GetChild(0).GetComponent<UILabel>().color);
        Assert.Equal(2, adverts);

        // The third tap, made while recording, turns the effect back on, and adverts stays at 2.
        Do("tap MicBtn", "tap " + button);
        Assert.Equal((true, true), State());
        Assert.Equal(2, adverts);
    }
}
