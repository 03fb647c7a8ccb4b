/*
 * Checks the outside scene on a later visit, the two endings reached by walking to the character,
 * and the credits. In the theory, firstTime 1 selects ending1 with a 74 s wait, and 0 selects
 * ending2 with 29 s. The theory also supplies the dialogue lines expected in order. The credits
 * test calls ShowCredits directly and follows creditsParent and the coroutines it owns.
 */
using UnityEngine;
using Xunit;

/// <summary>The "outside" scene's later visit, the character's two endings and the credits.</summary>
public class EndingTests
{
    [Fact]
    public void LaterVisitStartsAtTheSecondSpawnWithTheBusGone()
    {
        string output = Game.Play("outside", 0, "wait 0.02");
        var scene = Engine.Find<sceneManager>();
        Game.Near(scene.spawnpos2.transform.position, scene.player.transform.position);
        // On a later visit the bus and tires are hidden, and the machine and document are
        // disabled.
        Game.InOrder(output, "bus MeshRenderer off", "tire1 MeshRenderer off", "tire4 MeshRenderer off", "coffee machine coffeeMachine off", "document parent BoxCollider off");
        Assert.Equal("Untagged", GameObject.Find("coffee machine").tag);
        Assert.True(scene.character.character.activeSelf);
        // The view fades in from white (r 255) at speed 0.2 and clears between 4.8 and 5.1 s.
        Assert.Equal(0.2f, scene.transitionScript.transitionSpeed);
        Assert.Equal(255, scene.transitionScript.color.r);
        Assert.DoesNotContain("viewblocker: clear", Game.Run("wait 4.8"));
        Assert.Contains("viewblocker: clear", Game.Run("wait 0.3"));
    }

    [Theory]
    [InlineData(1, "ending1", "PERSON: Oh, hey there. I got off the test just a few minutes before you.",
        "PERSON: Isn't it crazy? We're gone for 5 minutes, but over there it's 50 years!", "PERSON: I am curious about what it's like over there.",
        "PERSON: It leaves me thinking - why did they end their lives?", "PERSON: ...", "PERSON: And maybe that's for the best.")]
    [InlineData(0, "ending2", "PERSON: Oh, hey there. I got off the test just a few minutes before yo-", "PERSON: ...", "PERSON: Are you okay?")]
    public void TalkWithTheCharacterEndsInTheCredits(int firstTime, string ending, params string[] lines)
    {
        Game.Play("outside", firstTime, "wait 11.2");
        var host = Engine.Find<characterHost>();
        // The character is visible from the start only on a later visit.
        Assert.Equal(firstTime == 0, host.character.activeSelf);
        // arrived is forced so the first-visit talk can start without drinking the coffee.
        host.arrived = true;
        string output = Game.Run("wait 0.02", "go character");
        Game.InOrder(output, "viewblocker: fading", "sound speaker_standalone: sound_squeak", "player CharacterController off");
        Game.Near(host.pos_sitting.position, host.player.transform.position);
        output = Game.Run($"wait {(firstTime == 1 ? 74 : 29)}");
        Assert.Contains("viewblocker: clear", output);
        // Each expected line is prefixed with the dialogue marker and opening quote, so only its
        // start must match. This lets the cut-off "yo-" line match.
        Game.InOrder(output, System.Array.ConvertAll(lines, line => "dialogueUI: \"" + line));
        Assert.Contains("shown " + ending, output);
        Assert.DoesNotContain("shown ending" + (firstTime == 1 ? 2 : 1), output);
        // A positive height shows the credits have begun rolling.
        Assert.True(host.credits.creditsParent.transform.position.y > 0);
    }

    [Fact]
    public void CreditsRollThenThanksThenTheMenu()
    {
        Game.Play("outside", 0, "wait 0.02");
        var credits = Engine.Find<credits>();
        var top = credits.creditsParent.transform;
        credits.ending1.SetActive(true);
        credits.ShowCredits();
        Game.Run("wait 4.5");
        Assert.InRange(top.position.y, 177.7f, 178.5f);
        // Exactly one coroutine owned by credits is running at this point.
        Assert.Single(Engine.coroutines, running => running.owner == credits);
        string output = Game.Run("wait 3.8");
        Assert.DoesNotContain("shown thanks_", output);
        // Thanks appears between 8.3 and 8.5 s, and ending1 is hidden first.
        Game.InOrder(Game.Run("wait 0.2"), "hidden ending1", "shown thanks_");
        output = Game.Run("wait 5.8");
        Game.InOrder(output, "viewblocker: fading", "viewblocker: black");
        Assert.DoesNotContain("scene menu", output);
        // The menu loads between 14.3 and 14.5 s after ShowCredits.
        Assert.Contains("scene menu", Game.Run("wait 0.2"));
    }
}
