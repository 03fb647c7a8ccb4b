// Stand-in for the Unity engine's UI, TextMeshPro, scene management and visual scripting namespaces:
// only the members that the game's scripts call, plus the scene builders a host registers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour { public Color color; }

    public class RawImage : Behaviour
    {
        Color shown;
        public Texture texture;
        /// <summary>What the overlay looks like goes to the record: clear, fading, black or white.</summary>
        public Color color
        {
            get => shown;
            set
            {
                string was = Look(shown), now = Look(value);
                shown = value;
                if (was != now) Engine.Record($"{gameObject.name}: {now}");
            }
        }
        static string Look(Color c) => c.a <= 0 ? "clear" : c.a < 1 ? "fading" : c.r > 0 ? "white" : "black";
    }

    /// <summary>What the button calls when clicked, as the inspector wires it.</summary>
    public class Button : Behaviour { public Action onClick; }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        string shown = "";
        public Color color;
        public string text
        {
            get => shown;
            set
            {
                if (value != shown) Engine.RecordText(this, shown, value);
                shown = value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What sets up each scene's objects, as Unity loads them from the scene file.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}

namespace Unity.VisualScripting { }
