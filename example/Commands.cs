/*
 * Turns typed lines into actions on Host and prints what changed. Run cleans the line, echoes it
 * and hands it to Do. Do dispatches on the first word. A bad argument, a bad number or a missing
 * word prints its message instead of ending the loop. Find first calls Host.RunStarts and then
 * looks the object up. Show lists every active object's visible state and the effects heard. It
 * clears the animator, animation and sound records it prints, so each show reports only what
 * happened since the last one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands that stand in for the phone's touches, the back key, the physics and the animation
/// events. Each is echoed; what it made happen follows as the game logs it.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // Everything after the first '#' is dropped, so "tap # swing" runs tap. A blank or
        // comment-only line yields no words and returns without an echo.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Rebuilding the echo from the split words collapses runs of spaces to one.
        Console.WriteLine("> " + string.Join(" ", words));
        // A missing argument such as a bare "click" throws IndexOutOfRangeException at words[1],
        // and a bad number throws FormatException. Both are printed and reading goes on. Other
        // exceptions are not caught.
        try
        {
            Do(words);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(e.Message);
        }
    }

    static void Do(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same under any system locale.
                Host.Play(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                // The optional third word is a 1-based position among active objects of that name,
                // so "click Bat 2" picks the second.
                if (!Host.Click(Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1)))
                {
                    Console.WriteLine(words[1] + " can't be pressed");
                }
                Host.Frame();
                break;
            case "call":
                // Exactly one int argument is passed when a fourth word exists, otherwise none:
                // "call X M 3" calls M(3).
                object[] args = words.Length > 3 ? new object[] { int.Parse(words[3]) } : new object[0];
                if (!Host.Call(Find(words[1]), words[2], args))
                {
                    Console.WriteLine(words[1] + " has no " + words[2]);
                }
                Host.Frame();
                break;
            case "tap":
                // A tap is a Began touch followed at once by an Ended touch.
                Host.Touch(TouchPhase.Began);
                Host.Touch(TouchPhase.Ended);
                break;
            case "key":
                // Only "escape" is accepted; any other key name throws ArgumentException, which
                // Run prints.
                Host.Key(words[1] == "escape" ? KeyCode.Escape : throw new ArgumentException("only: key escape"));
                break;
            case "hit":
                // The first contact is always the object named Ball; the named object is the other
                // side.
                Host.Contact(Find("Ball"), Find(words[1]));
                Host.Frame();
                break;
            case "rest":
                Find("Ball").GetComponent<Rigidbody>().velocity = Vector3.zero;
                Host.Frame();
                break;
            case "show":
                // The frame runs before the listing, so show reports the state after it.
                Host.Frame();
                Show(words.Length > 1 ? words[1] : null);
                break;
            default:
                // An unknown command throws this usage text, which Run prints.
                throw new ArgumentException("commands: wait S, click NAME [N], call NAME METHOD [INT], tap, key escape, hit NAME, rest, show [TEXT]");
        }
    }

    // The N-th active object of that name, once a new scene's objects have started.
    static GameObject Find(string name, int n = 1)
    {
        Host.RunStarts();
        // Host.Find is called with a zero-based index, hence n - 1. A null result becomes an
        // ArgumentException naming the object.
        return Host.Find(name, n - 1) ?? throw new ArgumentException("no active " + name);
    }

    /// <summary>
    /// What a player would see and hear as the frame is drawn; with a text, only the lines that hold it.
    /// </summary>
    static void Show(string filter)
    {
        var lines = new List<string> { "scene " + Host.Scene };
        foreach (GameObject go in Host.Active())
        {
            string path = go.name;
            // The path is built by walking up the parents, e.g. "Canvas/MainMenu/Coins".
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            TextMeshProUGUI label = go.GetComponent<TextMeshProUGUI>();
            if (label != null)
            {
                lines.Add(path + ": \"" + label.text + "\"" + Tint(label.color));
            }
            Image image = go.GetComponent<Image>();
            if (image != null)
            {
                lines.Add(path + ": image" + Tint(image.color));
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                lines.Add(path + ": slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null)
            {
                lines.Add(path + ": material " + renderer.material);
            }
            Button button = go.GetComponent<Button>();
            // Only buttons that can't be pressed are listed, because they are disabled or not
            // interactable.
            if (button != null && !(button.enabled && button.interactable))
            {
                lines.Add(path + ": not pressable");
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator != null && animator.calls.Count > 0)
            {
                lines.Add(path + ": animator " + string.Join(", ", animator.calls));
                // Cleared once printed, so the next show lists only new calls.
                animator.calls.Clear();
            }
            Animation animation = go.GetComponent<Animation>();
            if (animation != null && animation.calls.Count > 0)
            {
                lines.Add(path + ": animation " + string.Join(", ", animation.calls));
                animation.calls.Clear();
            }
            foreach (AudioSource source in go.GetComponents<AudioSource>())
            {
                // Only playing, looping sources count as music; one-shot effects are reported
                // through Host.Sounds.
                if (source.isPlaying && source.loop)
                {
                    lines.Add("music " + source.clip + " volume " + source.volume + (source.mute ? " (muted)" : string.Empty));
                }
            }
        }
        // The effects line is always added, even as a bare "effects: ".
        lines.Add("effects: " + string.Join(", ", Host.Sounds));
        Host.Sounds.Clear();
        foreach (string line in lines)
        {
            // The filter is a case-sensitive substring test applied after clearing, so records in
            // hidden lines are cleared too.
            if (filter == null || line.Contains(filter))
            {
                Console.WriteLine(line);
            }
        }
    }

    static string Tint(Color color)
    {
        // White adds nothing; any other colour is appended after a space.
        return color.Equals(Color.white) ? string.Empty : " " + color;
    }
}
