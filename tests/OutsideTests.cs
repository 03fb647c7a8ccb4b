/*
 * Covers the first visit's bus intro and the player's controls and scenery: permissions, mouse
 * look, crosshair, button pressing, the cctv looker, the flickering man and the sea. arrived holds
 * the wait that ends the bus ride and is put before the commands of tests that need the player in
 * control. ButtonPress's private CanPressButton field is read by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The "outside" scene's first visit, and the player's controls.</summary>
public class OutsideTests
{
    // The bus ride is over and the player has control.
    static readonly string[] arrived = { "wait 11.2" };

    [Fact]
    public void BusRideBringsThePlayerThenDrivesAway()
    {
        string output = Game.Play("outside", 1, "wait 1.1");
        var scene = Engine.Find<sceneManager>();
        var perm = Engine.Find<permissions>();
        Game.InOrder(output, "sound speaker_bus", "intro camera Camera on", "viewblocker: clear");
        // During the ride the bus sound is fully non-spatial, and walking, looking and the player
        // camera are off.
        Assert.Equal(0, scene.speaker_bus.spatialBlend);
        Assert.False(scene.playerCamera.enabled);
        Assert.False(perm.playerController.enabled);
        Assert.False(perm.mouseLookScript.playerCanLookAround);
        var tire = scene.tires[0].transform;
        var turned = tire.localRotation;
        output = Game.Run("wait 7.1");
        // The tires turn while the bus drives, and by 8.2 s the bus is idle.
        Assert.NotEqual(turned, tire.localRotation);
        Assert.Contains("bus animator: idle arrived", output);
        turned = tire.localRotation;
        output = Game.Run("wait 2.1");
        // Between 8.2 and 10.3 s the tires stay still while control and the main camera return.
        Assert.Equal(turned, tire.localRotation);
        Game.InOrder(output, "viewblocker: fading", "player CharacterController on", "intro camera Camera off", "Main Camera Camera on");
        Assert.True(perm.mouseLookScript.playerCanLookAround);
        // The bus sound is then fully spatial.
        Assert.Equal(1, scene.speaker_bus.spatialBlend);
        // By 17.3 s the bus and all four tires are hidden.
        Game.InOrder(Game.Run("wait 7"), "viewblocker: clear", "bus animator: idle waiting", "bus MeshRenderer off",
            "tire1 MeshRenderer off", "tire2 MeshRenderer off", "tire3 MeshRenderer off", "tire4 MeshRenderer off");
    }

    [Fact]
    public void BusExitHandsControlBackOnce()
    {
        // Reading the document at 10.1 s takes control away.
        Game.Play("outside", 1, "wait 10.1", "look document parent", "press e");
        var perm = Engine.Find<permissions>();
        Assert.False(perm.playerController.enabled);
        Game.Run("wait 1.5");
        // The bus exit that follows does not give it back: walking and looking are still off at
        // 11.6 s.
        Assert.False(perm.playerController.enabled);
        Assert.False(perm.mouseLookScript.playerCanLookAround);
    }

    [Fact]
    public void MouseLookTurnsTheCameraAndTheBody()
    {
        // The cursor is unlocked first, so the later Locked check shows the scene locked it.
        Cursor.lockState = CursorLockMode.None;
        Game.Play("outside", 0, "wait 0.02", "look looker");
        var look = Engine.Find<MouseLook>();
        var to = Engine.Find<cctv>().looker.transform.position - look.transform.position;
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Game.Near(to * (1 / to.magnitude), look.transform.forward);
        // A huge mouse movement pitches the view straight up, no further.
        Input.mouseY = 100000;
        Game.Run("wait 0.02");
        Game.Near(Vector3.up, look.transform.forward);
        look.playerCanLookAround = false;
        // With looking off, "look" no longer turns the camera.
        Game.Run("look character");
        Game.Near(Vector3.up, look.transform.forward);
    }

    [Fact]
    public void PermissionsHandWalkingLookingAndFootstepsBackAndForth()
    {
        Game.Play("outside", 0);
        var perm = Engine.Find<permissions>();
        var player = perm.transform;
        var camera = perm.mouseLookScript.transform;
        perm.enablePlayer();
        string output = Game.Run("go looker");
        // Walking to the looker logs three footsteps, since Split yields four parts.
        Assert.Equal(4, output.Split("sound speaker_footsteps: sound_footstep").Length);
        Assert.DoesNotContain("sound_footstep", Game.Run("wait 1"));
        perm.footstepScript.footstepsEnabled = false;
        Assert.DoesNotContain("sound_footstep", Game.Run("go spawnpos2"));
        // With the controller off, the player can turn but not move.
        perm.enablePlayerExceptController();
        var standing = player.position;
        Game.Run("go character", "look character");
        Assert.Equal(standing, player.position);
        var toCharacter = camera.forward;
        // disablePlayer freezes both position and view.
        perm.disablePlayer();
        Game.Run("go spawnpos2", "look spawnpos2");
        Assert.Equal(standing, player.position);
        Assert.Equal(toCharacter, camera.forward);
    }

    [Fact]
    public void CrosshairShowsOnInteractablesAFrameLate()
    {
        Game.Play("outside", 1, arrived.Concat(new[] { "look document parent", "wait 0.04" }).ToArray());
        var panel = Engine.Find<crosshair>().crosshairPanel;
        Assert.Equal(0, panel.color.a);
        Game.Run("look coffee machine", "wait 0.02");
        // The crosshair is still hidden 0.02 s after looking at the machine and appears by 0.04 s.
        Assert.Equal(0, panel.color.a);
        Game.Run("wait 0.02");
        Assert.Equal(1, panel.color.a);
        Game.Run("look looker", "wait 0.04");
        Assert.Equal(0, panel.color.a);
    }

    [Fact]
    public void ButtonPressOnlyWhileLookingAtAButton()
    {
        Game.Play("outside", 1, arrived.Concat(new[] { "look elevator button", "wait 0.02" }).ToArray());
        var press = Engine.Find<ButtonPress>();
        var canPress = typeof(ButtonPress).GetField("CanPressButton", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.True((bool)canPress.GetValue(press));
        Game.Run("look looker", "wait 0.02");
        Assert.False((bool)canPress.GetValue(press));
    }

    [Fact]
    public void CctvFollowsThePlayerOnlyFromAfar()
    {
        Game.Play("outside", 0, "wait 0.02");
        var looker = Engine.Find<cctv>().looker.transform;
        var player = Engine.Find<permissions>().transform;
        var to = player.position - looker.position;
        Game.Near(to * (1 / to.magnitude), looker.forward);
        Game.Run("go looker");
        to = player.position - looker.position;
        // Up close the looker no longer faces the player: its forward differs by more than 0.5.
        Assert.True(Vector3.Distance(to * (1 / to.magnitude), looker.forward) > 0.5f);
    }

    [Fact]
    public void ManFlickersBetweenItsTwoPhases()
    {
        Game.Play("outside", 0, "wait 1.1");
        var man = Engine.Find<manvisuals>();
        // Phase 2 shows at 1.1 s and phase 1 at 2.1 s.
        Assert.False(man.phase1.enabled);
        Assert.True(man.phase2.enabled);
        Game.Run("wait 1");
        Assert.True(man.phase1.enabled);
        Assert.False(man.phase2.enabled);
    }

    [Fact]
    public void SeaSlidesAndSnapsBackAtTheTrigger()
    {
        Game.Play("outside", 0, "wait 4");
        var waves = Engine.Find<waveHost>();
        Assert.False(waves.GetComponent<MeshRenderer>().enabled);
        // At 4 s the sea is near x 8. By 4.6 s it has snapped back to between 0 and 1.
        Assert.Equal(8, waves.sea.transform.position.x, 1);
        Game.Run("wait 0.6");
        Assert.InRange(waves.sea.transform.position.x, 0, 1);
    }
}
