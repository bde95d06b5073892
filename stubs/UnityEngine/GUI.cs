// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle); the host presses and sets its controls by label.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle();
    }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin();
        static GUISkin current;
        public static GUISkin skin { get => current ?? defaultSkin; set => current = value; }
        public static Color color = Color.white, contentColor = Color.white;

        /// <summary>Host: the engine calls these around the OnGUI calls of one frame.</summary>
        public static void BeginPass()
        {
            current = null;
            color = contentColor = Color.white;
            HostGUI.Begin();
        }
        public static void EndPass() => HostGUI.End();

        public static bool Button(Rect position, string text) => HostGUI.Pressed(text);
        public static bool Toggle(Rect position, bool value, string text) => HostGUI.Pressed(text) ? !value : value;
        public static string TextField(Rect position, string text, int maxLength) => HostGUI.Field(text, maxLength);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) =>
            HostGUI.Slider(position, value, leftValue, rightValue);
        public static void Label(Rect position, string text) => HostGUI.Label(position, text);
        public static void Label(Rect position, Texture image) => HostGUI.Draw("[" + (image == null ? "" : image.name) + "]");
        public static void Box(Rect position, string text) { if (!string.IsNullOrWhiteSpace(text)) HostGUI.Draw(text); }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static bool Button(string text) => HostGUI.Pressed(text);
    }
}

namespace UnityEngine.Hosting
{
    /// <summary>Lets the player press GUI buttons/toggles, fill the next text field and set sliders by label.</summary>
    public static class HostGUI
    {
        static List<(string label, int age)> presses = new List<(string, int)>();
        static string text, slider;
        static float sliderValue;
        static int textAge, sliderAge;
        static List<string> texts = new List<string>(), last = new List<string>();
        static List<(Rect rect, string text)> labels = new List<(Rect, string)>(), lastLabels = new List<(Rect, string)>();

        /// <summary>During the next pass the first Button/Toggle/GUILayout.Button with this text (trimmed, any case) returns true (Toggle flips).</summary>
        public static void Press(string label) { presses.Add((label.Trim(), 0)); }
        /// <summary>The next TextField drawn returns this value.</summary>
        public static void SetText(string value) { text = value; textAge = 0; }
        /// <summary>The slider whose nearest label above it (same x, previous pass) has this text returns v, clamped into its range.</summary>
        public static void SetSlider(string label, float v) { slider = label.Trim(); sliderValue = v; sliderAge = 0; }
        /// <summary>Texts of the labels, buttons, toggles, fields and boxes drawn in the last pass, in order.</summary>
        public static IReadOnlyList<string> LastPassTexts => last;

        public static void Reset()
        {
            presses.Clear();
            text = slider = null;
            texts = new List<string>(); last = new List<string>();
            labels = new List<(Rect, string)>(); lastLabels = new List<(Rect, string)>();
        }

        internal static void Begin() { texts = new List<string>(); labels = new List<(Rect, string)>(); }

        // A request unmatched in a pass stays for at most the next one.
        internal static void End()
        {
            last = texts;
            lastLabels = labels;
            var keep = new List<(string, int)>();
            foreach (var (label, age) in presses)
                if (age >= 1) Engine.Log("gui: no control labelled " + label); else keep.Add((label, age + 1));
            presses = keep;
            Age(ref slider, ref sliderAge, "gui: no slider labelled ");
            Age(ref text, ref textAge, "gui: no text field for ");
        }

        static void Age(ref string pending, ref int age, string message)
        {
            if (pending != null && ++age >= 2) { Engine.Log(message + pending); pending = null; }
        }

        static bool Same(string a, string b) => a != null && b != null && string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);

        internal static void Draw(string s) => texts.Add(s);

        internal static void Label(Rect r, string s) { Draw(s); labels.Add((r, s)); }

        internal static bool Pressed(string label)
        {
            Draw(label);
            int i = presses.FindIndex(p => Same(label, p.label));
            if (i < 0) return false;
            presses.RemoveAt(i);
            return true;
        }

        internal static string Field(string value, int maxLength)
        {
            if (text != null)
            {
                value = text.Length > maxLength ? text.Substring(0, maxLength) : text;
                text = null;
            }
            Draw(value);
            return value;
        }

        internal static float Slider(Rect r, float value, float left, float right)
        {
            if (slider == null) return value;
            string name = null;
            float y = float.MinValue;
            foreach (var l in lastLabels)
                if (l.rect.x == r.x && l.rect.y < r.y && l.rect.y > y) { y = l.rect.y; name = l.text; }
            if (!Same(name, slider)) return value;
            slider = null;
            return Math.Clamp(sliderValue, Math.Min(left, right), Math.Max(left, right));
        }
    }
}
