using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>The "inside" scene: the hallucination, the computer test and the exit elevator.</summary>
public class InsideTests
{
    [Fact]
    public void HallucinationHoldsThePlayerThenLetsThemLook()
    {
        string output = Game.Play("inside", 1, "wait 0.02");
        var dream = Engine.Find<hallucinationHost>();
        var perm = Engine.Find<permissions>();
        Game.InOrder(output, "player CharacterController off", "sound speaker_hallucination");
        Assert.False(perm.mouseLookScript.playerCanLookAround);
        var seen = new HashSet<Texture>();
        for (int i = 0; i < 16; i++)
        {
            Game.Run("wait 0.5");
            seen.Add(dream.mainImage.texture);
        }
        Assert.True(seen.Count > 1);
        Assert.False(dream.pc.finishedIntro);
        Assert.Contains("mainImage RawImage off", Game.Run("wait 0.2"));
        Assert.True(perm.mouseLookScript.playerCanLookAround);
        Assert.False(perm.playerController.enabled);
        Assert.True(dream.pc.finishedIntro);
    }

    [Fact]
    public void ComputerTestRunsFromBootToTheEnd()
    {
        Assert.DoesNotContain("bootup", Game.Play("inside", 1, "look pc", "press e"));
        var pc = Engine.Find<pcManager>();
        var viewfinder = pc.viewfinder.transform;
        string output = Game.Run("wait 8.2", "look pc", "press e", "wait 21.5");
        Game.InOrder(output, "shown bootup_parent", "sound speaker_pc: sound_bootup", "Main Camera Camera off", "monitor camera Camera on",
            "shown bootup_infineural", "shown bootup_paragraph3", "hidden bootup_parent", "shown ecap_parent", "shown ecap_remainingvalue",
            "shown question 0 question", "shown question 0 context", "shown question 0 answers", "shown viewfinder");
        Assert.Equal(-23.8f, viewfinder.localPosition.y);
        output = Game.Run("press s", "press s", "press s", "wait 0.02");
        Assert.Equal(3, output.Split("sound_key2").Length);
        Assert.Equal(-32.3f, viewfinder.localPosition.y);
        Assert.Contains("sound speaker_standalone: sound_key1", Game.Run("press w", "wait 0.02"));
        Assert.Equal(-27.9f, viewfinder.localPosition.y);
        Game.InOrder(Game.Run("press space"), "sound speaker_standalone: sound_key3", "sound speaker_beep2");
        Assert.Equal(1, pc.question_index);
        Game.InOrder(Game.Run("wait 6"), "hidden question 0", "valueText: \"5499999\"", "shown question 1 question");

        var cursor = pc.viewfinder.GetComponent<TMP_Text>();
        output = "";
        for (int i = 0; i < 3000 && pc.question_index < 10; i++)
            output += Game.Run(pc.playerCanAnswer && cursor.color.a > 0 ? "press space" : "wait 0.1");
        output += Game.Run("wait 12.1");
        Game.InOrder(output, "sound speaker_timepass", "shown question 3 question", "viewblocker: black", "shown question 4 question",
            "viewblocker: clear", "valueText: \"7054\"", "shown wd_wasPresent", "shown wd_50kAdded", "shown wd_infineuralThanksYou", "valueText: \"57053\"",
            "shown question 5 question", "sound speaker_timepass", "shown question 7 question", "valueText: \"3\"",
            "sound speaker_music", "shown question 9 question", "valueText: \"0\"", "shown end_testover", "viewblocker: black",
            "shown exit elevator", "player CharacterController on", "shown end_chairmoved", "shown end_ambientlight",
            "monitor camera Camera off", "Main Camera Camera on");
        Assert.True(pc.vehicleScript.anim.GetBool("open"));
    }

    [Fact]
    public void ExitElevatorRisesThenReturnsOutside()
    {
        Game.Play("inside", 1, "wait 8.2");
        Engine.Find<pcManager>().StartCoroutine("Ending");
        string output = Game.Run("wait 8.1", "go detector");
        var exit = Engine.Find<vehicleInside>();
        Game.InOrder(output, "sound speaker_standalone: sound_creak", "player CharacterController off");
        Assert.True(exit.anim.GetBool("close"));
        Assert.Same(exit.mainvehicle.transform, exit.player.transform.parent);
        Assert.Contains("sound speaker_standalone: sound_latchclose", Game.Run("wait 0.28"));
        float start = exit.player.transform.position.y;
        Game.InOrder(Game.Run("wait 4.72"), "sound speaker_endelevator");
        Assert.Equal(start + 2, exit.player.transform.position.y, 1);
        output = Game.Run("wait 16.9");
        Assert.Contains("viewblocker: white", output);
        Assert.DoesNotContain("scene outside", output);
        Assert.Contains("scene outside", Game.Run("wait 0.2"));
        Assert.Equal(0, PlayerPrefs.GetInt("first time"));
    }
}

/// <summary>The "outside" scene's later visit, the character's two endings and the credits.</summary>
public class EndingTests
{
    [Fact]
    public void LaterVisitStartsAtTheSecondSpawnWithTheBusGone()
    {
        string output = Game.Play("outside", 0, "wait 0.02");
        var scene = Engine.Find<sceneManager>();
        Game.Near(scene.spawnpos2.transform.position, scene.player.transform.position);
        Game.InOrder(output, "bus MeshRenderer off", "tire1 MeshRenderer off", "tire4 MeshRenderer off", "coffee machine coffeeMachine off", "document parent BoxCollider off");
        Assert.Equal("Untagged", GameObject.Find("coffee machine").tag);
        Assert.True(scene.character.character.activeSelf);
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
        Assert.Equal(firstTime == 0, host.character.activeSelf);
        host.arrived = true;
        string output = Game.Run("wait 0.02", "go character");
        Game.InOrder(output, "viewblocker: fading", "sound speaker_standalone: sound_squeak", "player CharacterController off");
        Game.Near(host.pos_sitting.position, host.player.transform.position);
        output = Game.Run($"wait {(firstTime == 1 ? 74 : 29)}");
        Assert.Contains("viewblocker: clear", output);
        Game.InOrder(output, System.Array.ConvertAll(lines, line => "dialogueUI: \"" + line));
        Assert.Contains("shown " + ending, output);
        Assert.DoesNotContain("shown ending" + (firstTime == 1 ? 2 : 1), output);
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
        string output = Game.Run("wait 3.8");
        Assert.DoesNotContain("shown thanks_", output);
        Game.InOrder(Game.Run("wait 0.2"), "hidden ending1", "shown thanks_");
        output = Game.Run("wait 5.8");
        Game.InOrder(output, "viewblocker: fading", "viewblocker: black");
        Assert.DoesNotContain("scene menu", output);
        Assert.Contains("scene menu", Game.Run("wait 0.2"));
    }
}
