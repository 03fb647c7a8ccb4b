/*
 * Checks the main menu and the screen-fade component. Space starts the game, the press-space text
 * blinks, and each transition method reaches its end state, shown by the logged viewblocker
 * output.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SpaceFadesToBlackAndLoadsOutsideSixSecondsLater()
    {
        PlayerPrefs.SetInt("first time", 0);
        Program.Start();
        string output = Game.Run("press space");
        Assert.Contains("sound speaker_standalone: sound_menubutton", output);
        Assert.Equal("", Engine.Find<menuHost>().pressSpace.text);
        // The first press sets "first time" to 1 before outside loads.
        Assert.Equal(1, PlayerPrefs.GetInt("first time"));
        // A second press makes no sound. Outside loads between 5.9 and 6.1 s after the first
        // press.
        output = Game.Run("wait 2.1", "press space", "wait 3.8");
        Assert.Contains("viewblocker: black", output);
        Assert.DoesNotContain("sound_menubutton", output);
        Assert.DoesNotContain("scene outside", output);
        Assert.Contains("scene outside", Game.Run("wait 0.2"));
    }

    [Fact]
    public void PressSpaceBlinksEveryDelay()
    {
        Program.Start();
        var text = Engine.Find<menuHost>().pressSpace.gameObject;
        Game.Run("wait 0.02");
        // The text is off at 0.02 s, on at 0.52 s and off again at 1.07 s.
        Assert.False(text.activeSelf);
        Game.Run("wait 0.5");
        Assert.True(text.activeSelf);
        Game.Run("wait 0.55");
        Assert.False(text.activeSelf);
    }

    [Fact]
    public void TransitionFadesTheScreen()
    {
        Program.Start();
        var fade = Engine.Find<transition>();
        fade.FadeToBlack();
        Assert.Contains("viewblocker: black", Game.Run("wait 2.1"));
        fade.FadeToOpaque();
        Assert.Contains("viewblocker: clear", Game.Run("wait 2.1"));
        // Alpha is forced to 1 so the fade starts from full white. After 1 s it is about halfway.
        fade.color.a = 1;
        fade.FadeToOpaqueFromWhite();
        Game.Run("wait 1");
        Assert.Equal(255, fade.color.r);
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Assert.Contains("viewblocker: clear", Game.Run("wait 1.2"));
        fade.FadeToWhite();
        Assert.Contains("viewblocker: white", Game.Run("wait 3.5"));
        Assert.Equal(fade.transitionSpeed_white, fade.transitionSpeed);
        fade.CutAway();
        // CutAway clears alpha at once.
        Assert.Equal(0, fade.color.a);
        Assert.Contains("viewblocker: clear", Game.Run("wait 0.02"));
    }
}
