/*
 * Exercises the inside scene: the opening hallucination, the computer test driven by key presses
 * through ten questions, and the exit elevator back to outside. The computer test answers whenever
 * answering is allowed and the cursor is visible. It then checks a long ordered trail of output.
 * The elevator test starts the Ending coroutine by name to skip the test. It also checks that
 * "first time" is left at 0.
 */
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
        // Sixteen half-second waits span 8 s. Seeing more than one texture shows the images
        // change.
        for (int i = 0; i < 16; i++)
        {
            Game.Run("wait 0.5");
            seen.Add(dream.mainImage.texture);
        }
        Assert.True(seen.Count > 1);
        Assert.False(dream.pc.finishedIntro);
        // By 8.2 s the image is gone and looking returns, but walking stays off.
        Assert.Contains("mainImage RawImage off", Game.Run("wait 0.2"));
        Assert.True(perm.mouseLookScript.playerCanLookAround);
        Assert.False(perm.playerController.enabled);
        Assert.True(dream.pc.finishedIntro);
    }

    [Fact]
    public void ComputerTestRunsFromBootToTheEnd()
    {
        // Pressing e at the computer during the intro does not boot it.
        Assert.DoesNotContain("bootup", Game.Play("inside", 1, "look pc", "press e"));
        var pc = Engine.Find<pcManager>();
        var viewfinder = pc.viewfinder.transform;
        string output = Game.Run("wait 8.2", "look pc", "press e", "wait 21.5");
        Game.InOrder(output, "shown bootup_parent", "sound speaker_pc: sound_bootup", "Main Camera Camera off", "monitor camera Camera on",
            "shown bootup_infineural", "shown bootup_paragraph3", "hidden bootup_parent", "shown ecap_parent", "shown ecap_remainingvalue",
            "shown question 0 question", "shown question 0 context", "shown question 0 answers", "shown viewfinder");
        Assert.Equal(-23.8f, viewfinder.localPosition.y);
        // Only two of the three presses play sound_key2, and the viewfinder ends at -32.3.
        output = Game.Run("press s", "press s", "press s", "wait 0.02");
        Assert.Equal(3, output.Split("sound_key2").Length);
        Assert.Equal(-32.3f, viewfinder.localPosition.y);
        // Pressing w moves it back up to -27.9 with a different key sound.
        Assert.Contains("sound speaker_standalone: sound_key1", Game.Run("press w", "wait 0.02"));
        Assert.Equal(-27.9f, viewfinder.localPosition.y);
        Game.InOrder(Game.Run("press space"), "sound speaker_standalone: sound_key3", "sound speaker_beep2");
        Assert.Equal(1, pc.question_index);
        // Six seconds after answering, question 0 is hidden, the value shows 5499999 and question
        // 1 appears.
        Game.InOrder(Game.Run("wait 6"), "hidden question 0", "valueText: \"5499999\"", "shown question 1 question");

        var cursor = pc.viewfinder.GetComponent<TMP_Text>();
        output = "";
        // Each step either answers or waits 0.1 s, so waiting is capped at 300 s. The loop ends
        // once question_index reaches 10.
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
        // The creak and loss of control come as soon as the player reaches the detector.
        Game.InOrder(output, "sound speaker_standalone: sound_creak", "player CharacterController off");
        Assert.True(exit.anim.GetBool("close"));
        // The player is parented to mainvehicle so the rise carries them.
        Assert.Same(exit.mainvehicle.transform, exit.player.transform.parent);
        Assert.Contains("sound speaker_standalone: sound_latchclose", Game.Run("wait 0.28"));
        float start = exit.player.transform.position.y;
        Game.InOrder(Game.Run("wait 4.72"), "sound speaker_endelevator");
        // Over the next 4.72 s the player rises 2 units, checked to one decimal.
        Assert.Equal(start + 2, exit.player.transform.position.y, 1);
        output = Game.Run("wait 16.9");
        Assert.Contains("viewblocker: white", output);
        // White comes first. The outside scene loads only in the next 0.2 s.
        Assert.DoesNotContain("scene outside", output);
        Assert.Contains("scene outside", Game.Run("wait 0.2"));
        // "first time" is left at 0, so the next outside visit is the later one.
        Assert.Equal(0, PlayerPrefs.GetInt("first time"));
    }
}
