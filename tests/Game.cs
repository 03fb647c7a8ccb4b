using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the example's commands.</summary>
static class Game
{
    /// <summary>Starts the example, loads a scene with PlayerPrefs "first time" as the game leaves it, and runs the commands.</summary>
    public static string Play(string scene, int firstTime, params string[] commands)
    {
        Program.Start();
        PlayerPrefs.SetInt("first time", firstTime);
        SceneManager.LoadScene(scene);
        return Run(commands.Prepend("wait 0.02").ToArray());
    }

    public static string Run(params string[] commands) => string.Concat(commands.Select(Program.Run));

    /// <summary>Each line stands in the output after the one before it.</summary>
    public static void InOrder(string output, params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            int found = output.IndexOf(line, at, StringComparison.Ordinal);
            Assert.True(found >= 0, $"\"{line}\" missing after position {at} in:\n{output}");
            at = found + line.Length;
        }
    }

    public static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");
}

public class WholeGameTests
{
    [Theory]
    [InlineData("drink.txt", "scene outside", "sound_gulp", "PERSON: Oh, hey there", "shown ending1", "scene menu")]
    [InlineData("decline.txt", "scene outside", "sound_crumple", "scene inside", "shown end_testover", "scene outside", "shown ending2", "scene menu")]
    public void RunsFromTheMenuBackToTheMenu(string script, params string[] milestones)
    {
        string output = Program.Start() + Game.Run(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "games", script)));
        Game.InOrder(output, milestones.Prepend("scene menu").ToArray());
        Assert.DoesNotContain("error", output);
        Assert.DoesNotContain("can't", output);
    }
}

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
        Assert.Equal(1, PlayerPrefs.GetInt("first time"));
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
        Assert.Equal(0, fade.color.a);
        Assert.Contains("viewblocker: clear", Game.Run("wait 0.02"));
    }
}
