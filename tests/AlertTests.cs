/*
 * Drives the alert pop-up through scripted scene actions and checks its panel alpha, description
 * text, icon texture and the count of adverts shown. OpenPopup uses a first "alert" to show an
 * advert, then after "wait 10" a second "alert" that fades the pop-up in over the 4.5 s wait. Each
 * test then taps a button, leaves and returns, or sets the paid flag, and checks what follows.
 */
using UnityEngine;
using Xunit;

public class AlertTests : SceneTest
{
    static float Panel => Scene.Alert.GetComponent<UIPanel>().alpha;
    static string Description => Find<UILabel>("Description").text;
    static Texture Icon => Find<UITexture>("AlertIcon").mainTexture;

    /// <summary>The first call shows an advert; once DeltaTime has passed, the next shows the pop-up.</summary>
    void OpenPopup()
    {
        Do("alert");
        Assert.Equal(1, adverts);
        Assert.Equal(0, Panel);
        Do("wait 10", "alert", "wait 4.5");
    }

    [Fact]
    public void PopupFadesIn_PrintsAPhrase_StepsTheIcon_AndTakesNoClickWhileFading()
    {
        // Tapping Cross one second into the fade must not close it: adverts stays at 1, and after
        // the remaining 3.5 s (1 + 3.5 = 4.5, as in OpenPopup) the panel is fully shown.
        Do("alert", "wait 10", "alert", "wait 1", "tap Cross");
        Assert.Equal(1, adverts);
        Do("wait 3.5");
        Assert.True(Panel >= 1);
        Assert.True(Find<UITexture>("Window").alpha >= 1);
        Assert.NotEmpty(Description);
        Assert.Contains(Scene.Alert.ArrayDescription, phrase => phrase.StartsWith(Description));
        // The icon must show a different texture 0.1 s later, so it is stepping through frames
        // while open.
        Texture frame = Icon;
        Do("wait 0.1");
        Assert.NotSame(frame, Icon);
        Do("wait 4");
        Assert.Single(Scene.Alert.routines);
    }

    [Theory]
    [InlineData("Cross")]
    [InlineData("Background")]
    public void CloseShowsAnAdvert_FadesOut_StopsTheIcon_AndRestartsTheTimer(string button)
    {
        OpenPopup();
        Do("tap " + button, "wait 5");
        // Closing adds a second advert to the one OpenPopup already counted.
        Assert.Equal(2, adverts);
        Assert.True(Panel <= 0);
        Assert.Equal("", Description);
        Texture frame = Icon;
        Do("wait 1");
        Assert.Same(frame, Icon);

        // An alert straight after closing must not bring the pop-up back.
        Do("alert", "wait 1");
        Assert.True(Panel <= 0);
    }

    [Fact]
    public void BuyLeavesAdsOnWhileUnpaid_AndShowsNoAdvertOnTheNextCall()
    {
        OpenPopup();
        Do("tap Buy", "wait 5");
        // noAdsPaid is still false here, so the banner must still report ads as on, yet the next
        // alert shows no advert.
        Assert.False(AlraTec.Ad.Banner.IsAdDisabled());
        Do("alert");
        Assert.Equal(1, adverts);
    }

    [Fact]
    public void OncePaidNeitherAdvertNorPopupShows()
    {
        AlraTec.Ad.Billing.noAdsPaid = true;
        Do("alert", "wait 10", "alert", "wait 1");
        Assert.Equal(0, adverts);
        Assert.Equal(0, Panel);
    }

    [Fact]
    public void GetProThenReturnToTheAppClosesThePopup()
    {
        OpenPopup();
        Do("tap GetPro", "leave", "return", "wait 5");
        // Returning after GetPro closes the pop-up and counts a second advert, as the close
        // buttons do.
        Assert.Equal(2, adverts);
        Assert.True(Panel <= 0);
    }
}
