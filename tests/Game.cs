/*
 * Drives the game for every test. Play resets the game and loads a scene, Run feeds text commands
 * and joins their output, and InOrder and Near check the results. All tests share one running game
 * through these static calls, so the assembly attribute turns off parallel runs. WholeGameTests
 * plays whole command scripts from the games folder beside the test binary.
 */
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
        // Every Play begins with a 0.02 s wait, so a caller's "wait 11.2" ends 11.22 s after
        // loading.
        return Run(commands.Prepend("wait 0.02").ToArray());
    }

    /// <summary>
    /// Commands run in order, and their outputs are concatenated in the same order.
    /// </summary>
    public static string Run(params string[] commands) => string.Concat(commands.Select(Program.Run));

    /// <summary>Each line stands in the output after the one before it.</summary>
    public static void InOrder(string output, params string[] lines)
    {
        int at = 0;
        foreach (string line in lines)
        {
            // The search starts just past the previous match, so lines cannot overlap. For
            // example, if "hidden cup" ends at 40, the next line is searched for from 40 on.
            int found = output.IndexOf(line, at, StringComparison.Ordinal);
            Assert.True(found >= 0, $"\"{line}\" missing after position {at} in:\n{output}");
            at = found + line.Length;
        }
    }

    /// <summary>
    /// Positions must lie within 0.01 units.
    /// </summary>
    public static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");
}

public class WholeGameTests
{
    [Theory]
    [InlineData("drink.txt", "scene outside", "sound_gulp", "PERSON: Oh, hey there", "shown ending1", "scene menu")]
    [InlineData("decline.txt", "scene outside", "sound_crumple", "scene inside", "shown end_testover", "scene outside", "shown ending2", "scene menu")]
    public void RunsFromTheMenuBackToTheMenu(string script, params string[] milestones)
    {
        // Start's own output is included, so the leading "scene menu" milestone can match it.
        string output = Program.Start() + Game.Run(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "games", script)));
        Game.InOrder(output, milestones.Prepend("scene menu").ToArray());
        // Any "error" or "can't" anywhere in the run fails the test.
        Assert.DoesNotContain("error", output);
        Assert.DoesNotContain("can't", output);
    }
}
