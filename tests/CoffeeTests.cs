/*
 * Plays the outside scene's first visit with scripted commands and checks the coffee machine, the
 * document, the typed dialogue and the elevator through logged output and component state. Each
 * test restarts the game through Game.Play. Later Game.Run calls carry on from where the game was
 * left, so every timing is the sum of all waits so far. Prompt brings the game to the machine's
 * two-button prompt for the drink and decline tests.
 */
using UnityEngine;
using Xunit;

/// <summary>The "outside" scene's first visit: the coffee machine, the document, the dialogue and the elevator.</summary>
public class CoffeeTests
{
    /// <summary>Bus ride over, coffee brewed and taken: the machine's prompt is up.</summary>
    static coffeeMachine Prompt()
    {
        // The waits add up to 11.2 s for the bus ride and 13.1 s for brewing, which covers the 0.5
        // + 6.25 + 6.25 s traced in the first test. A further 2 s lets the prompt appear.
        Game.Play("outside", 1, "wait 11.2", "look coffee machine", "press e", "wait 13.1", "look trig_cup", "press e", "wait 2");
        return Engine.Find<coffeeMachine>();
    }

    [Fact]
    public void BrewThenTakeTheCupOnlyOnceItsTriggerShows()
    {
        string output = Game.Play("outside", 1, "wait 11.2", "look coffee machine", "press e", "wait 0.5");
        var coffee = Engine.Find<coffeeMachine>();
        Assert.False(coffee.cup_rb.isKinematic);
        Game.InOrder(output, "sound speaker_standalone: sound_cupfall", "sound speaker_machine: sound_machine");
        // Pressing e at the cup while it is still brewing must neither repeat the fall sound nor
        // grab it.
        output = Game.Run("press e", "look cup", "press e", "wait 6.25");
        Assert.DoesNotContain("sound_cupfall", output);
        Assert.DoesNotContain("sound_grabcup", output);
        Assert.Contains("shown coffee", output);
        // The ding and trig_cup come only in the second 6.25 s, about 13 s after brewing started.
        Game.InOrder(Game.Run("wait 6.25"), "sound speaker_machine: sound_ding", "shown trig_cup");
        // The cup becomes interactable only now, which is why the earlier press on it did nothing.
        Assert.Equal("interactable", coffee.cup.tag);
        Game.InOrder(Game.Run("look trig_cup", "press e"), "hidden trig_cup", "hidden cup", "sound speaker_standalone: sound_grabcup", "shown cupinhand");
        Game.InOrder(Game.Run("wait 2"), "shown button1", "shown button2", "sound speaker_standalone: sound_prompt", "shown machineUI", "player CharacterController off");
        // The prompt unlocks the cursor so its buttons can be clicked, and mutes the outside
        // ambience.
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0, coffee.speaker_amb_outside.volume);
    }

    [Fact]
    public void DrinkingLeavesThePlayerBesideTheCharacterRemembering()
    {
        var coffee = Prompt();
        Game.InOrder(Game.Run("click button1"), "hidden button1", "hidden button2", "player CharacterController on", "hidden machineUI", "hidden cupinhand", "sound speaker_standalone: sound_gulp");
        // Drinking undoes the prompt's changes: ambience back to full volume and cursor locked
        // again.
        Assert.Equal(1, coffee.speaker_amb_outside.volume);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Contains("sound speaker_standalone: sound_jolt", Game.Run("wait 1"));
        Assert.True(coffee.character.arrived);
        Game.Near(coffee.playerpos_aftedrink.position, coffee.player.transform.position);
        // The lines come 4.2 s and 12.2 s after the click.
        Assert.Contains("dialogueUI: \"Is the test over? I don't remember a single thing.\"", Game.Run("wait 3.2"));
        Assert.Contains("dialogueUI: \"Maybe I should talk to that person over there.\"", Game.Run("wait 8"));
    }

    [Fact]
    public void DecliningOpensTheElevatorThenItsLatches()
    {
        var coffee = Prompt();
        Assert.Contains("sound speaker_standalone: sound_crumple", Game.Run("click button2"));
        // About two seconds after the crumple the elevator opens. The latches follow one second
        // after that.
        Game.InOrder(Game.Run("wait 2.02"), "sound speaker_doors: sound_open", "sound speaker_amb_elevator");
        Assert.True(coffee.elevator.anim.GetBool("open"));
        Assert.False(coffee.elevator.anim.GetBool("close"));
        Assert.False(coffee.latches.anim.GetBool("open"));
        Game.Run("wait 1");
        Assert.True(coffee.latches.anim.GetBool("open"));
    }

    [Fact]
    public void ReadTheDocumentThenPutItBackHalfASecondLater()
    {
        string output = Game.Play("outside", 1, "wait 11.2", "look document parent", "press e");
        Game.InOrder(output, "document parent BoxCollider off", "hidden paper", "player CharacterController off", "sound speaker_standalone: sound_paper", "shown documentUI");
        // An immediate second press plays no paper sound, so the document can be put back only
        // after half a second.
        Assert.DoesNotContain("sound_paper", Game.Run("press e"));
        Game.InOrder(Game.Run("wait 0.5", "press e"), "document parent BoxCollider on", "shown paper", "player CharacterController on", "sound speaker_standalone: sound_paper", "hidden documentUI");
    }

    [Fact]
    public void DialogueTypesALineThenClearsItFiveSecondsLater()
    {
        Game.Play("outside", 0, "wait 0.02");
        var dialogue = Engine.Find<dialogueHost>();
        dialogue.dialogue = "Hello there";
        dialogue.reachedEnd = false;
        // The coroutine is started by name after dialogue and reachedEnd are set by hand, with no
        // scene event involved.
        dialogue.StartCoroutine("typing");
        Game.Run("wait 0.2");
        // After 0.2 s only part of the 11 characters is typed. StartsWith checks that the typed
        // text is a prefix of the full line.
        Assert.InRange(dialogue.dialogueUI.text.Length, 1, 10);
        Assert.StartsWith(dialogue.dialogueUI.text, "Hello there");
        Game.Run("wait 0.4");
        Assert.Equal("Hello there", dialogue.dialogueUI.text);
        Assert.True(dialogue.reachedEnd);
        Game.Run("wait 5");
        Assert.Equal("", dialogue.dialogueUI.text);
        Assert.False(dialogue.reachedEnd);
    }

    [Fact]
    public void ElevatorSealsOnlyAfterFiveSecondsWhileLookingAtTheBarrier()
    {
        string output = Game.Play("outside", 1, "wait 11.2", "look trig_open latches", "go detector");
        var lift = Engine.Find<vehicle>();
        Game.InOrder(output, "hidden trig_open latches", "shown playerPreventer", "sound speaker_doors: sound_close");
        // Turning to the sea for five seconds after a glance at the barrier brings no creak.
        Assert.DoesNotContain("sound_creak", Game.Run("look playerPreventer", "wait 0.1", "look sea", "wait 5"));
        // Looking back at the barrier brings the creak within 0.28 s, 5.38 s after entering the
        // detector.
        output = Game.Run("look playerPreventer", "wait 0.28");
        Game.InOrder(output, "sound speaker_standalone: sound_creak", "player CharacterController off", "sound speaker_drone", "sound speaker_standalone: sound_latchclose");
        Assert.True(lift.anim.GetBool("close"));
        // The player is parented to the subvehicle, so the descent carries them along.
        Assert.Same(lift.subvehicle.transform, lift.player.transform.parent);
        output = Game.Run("wait 33.6");
        Game.InOrder(output, "sound speaker_elevatorride", "sound speaker_doors: sound_open", "sound speaker_portal", "sound speaker_insertionmusic", "viewblocker: white");
        Assert.True(lift.anim_main.GetBool("inserting"));
        // After the ride the player stands at 1 - 18.72 = -17.72, checked to two decimals.
        Assert.Equal(1 - 18.72f, lift.player.transform.position.y, 2);
        // The view turns white first. The inside scene loads only in the following 0.2 s.
        Assert.DoesNotContain("scene inside", output);
        Assert.Contains("scene inside", Game.Run("wait 0.2"));
    }
}
