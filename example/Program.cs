// The start: plays the host's part. It registers the scene builders, loads "menu" and runs frames
// from commands typed one a line, printing after each what the player saw and heard.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float walkSpeed = 4;

    public static void Main()
    {
        Console.Write(Start());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.Write(Run(line));
    }

    /// <summary>Registers the scenes and loads the first one, "menu".</summary>
    public static string Start()
    {
        SceneManager.builders["menu"] = Scenes.Menu;
        SceneManager.builders["outside"] = Scenes.Outside;
        SceneManager.builders["inside"] = Scenes.Inside;
        SceneManager.LoadScene("menu");
        Engine.Step();
        return Flush();
    }

    /// <summary>Runs one command: press KEY, look NAME, go NAME, click NAME or wait SECONDS.</summary>
    public static string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        string name = words.Length > 1 ? words[1] : "";
        var target = GameObject.Find(name);
        var look = Engine.Find<MouseLook>();
        switch (words[0])
        {
            case "press":
                Input.keysDown.Add(name);
                Engine.Step();
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--) Engine.Step();
                break;
            case "look" when target != null && look != null:
                // Mouse movement that turns MouseLook's camera toward the object in one frame.
                Vector3 to = target.transform.position - look.transform.position, body = look.playerBody.forward;
                float yaw = Degrees(MathF.Atan2(to.x, to.z) - MathF.Atan2(body.x, body.z));
                float scale = look.mouseSensitivity * Time.deltaTime;
                Input.mouseX = ((yaw % 360 + 540) % 360 - 180) / scale;
                Input.mouseY = Degrees(MathF.Asin(to.y / to.magnitude) - MathF.Asin(look.transform.forward.y)) / scale;
                Engine.Step();
                break;
            case "go" when target != null && look != null:
                var controller = look.playerBody.GetComponent<CharacterController>();
                for (int i = 0; i < 5000; i++)
                {
                    Vector3 way = target.transform.position - look.playerBody.position;
                    way.y = 0;
                    Vector3 before = look.playerBody.position;
                    if (way.magnitude > 0.01f) controller.Move(way * MathF.Min(1, walkSpeed * Time.deltaTime / way.magnitude));
                    if (Vector3.Distance(before, look.playerBody.position) == 0) break;
                    Engine.Step();
                }
                Engine.Record($"player at {look.playerBody.position}");
                break;
            case "click" when target?.GetComponent<Button>() != null && Cursor.lockState == CursorLockMode.None:
                target.GetComponent<Button>().onClick();
                Engine.Step();
                break;
            default:
                Engine.Record($"can't {command.Trim()} here now");
                break;
        }
        return Flush();
    }

    static float Degrees(float radians) => radians * 180 / MathF.PI;

    static string Flush()
    {
        string text = string.Concat(Engine.log.ConvertAll(line => line + "\n"));
        Engine.log.Clear();
        return text;
    }
}
