// The host's part of the engine player: builds the scenes StartUp and StartUp_02, runs frames, and
// carries out the commands tap, type, swipe, wait, show and quit, printing what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Host
{
    public static bool Quit { get { return Engine.QuitRequested; } }

    /// <summary>
    /// Starts the player afresh on scene StartUp and runs its first frames.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.SceneBuilder = BuildScene;
        Engine.LoadFirstScene("StartUp");
        Engine.RunFrames(2);
    }

    static void BuildScene(string name)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        if (name == "StartUp")
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            canvas.AddComponent<Canvas>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("Singleton").AddComponent<Singleton>();
        }
    }

    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "tap":
                Tap(line.Trim().Substring(4).Trim());
                break;
            case "type":
                InputField field = Find<InputField>(arg);
                if (field == null)
                {
                    Console.WriteLine("no active input field " + arg);
                    break;
                }
                field.text = words.Length > 2 ? words[2] : string.Empty;
                Engine.RunFrames(1);
                break;
            case "swipe":
                Swipe(arg);
                break;
            case "wait":
                // Time passes here only as frames are run, not by the clock as in a Unity player.
                // For example, wait 1.5 runs 90 frames, at the 60 frames a second this multiplier
                // assumes.
                Engine.RunFrames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                Engine.QuitRequested = true;
                break;
            default:
                Console.WriteLine("unknown command " + words[0] + " (tap NAME, type NAME TEXT, swipe up|down|left|right, wait SECONDS, show, quit)");
                break;
        }
    }

    static T Find<T>(string name) where T : Component
    {
        T found = null;
        foreach (GameObject go in Engine.AllObjects())
        {
            if (go.name == name && go.activeInHierarchy && go.GetComponent<T>() != null)
            {
                found = go.GetComponent<T>();
            }
        }
        return found;
    }

    /// <summary>
    /// Taps the last active Button or Toggle of that name, then runs two frames.
    /// </summary>
    public static void Tap(string name)
    {
        Button button = Find<Button>(name);
        Toggle toggle = Find<Toggle>(name);
        if (button == null && toggle == null)
        {
            Console.WriteLine("no active button or toggle " + name);
            return;
        }
        try
        {
            if (button != null)
            {
                // The tap is handed straight to the component, not through the EventSystem's
                // raycast and pointer events as real input is.
                button.Tap();
            }
            else
            {
                toggle.Tap();
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        Engine.RunFrames(2);
    }

    /// <summary>
    /// A one-finger swipe over a few frames, then two seconds for the move to play out.
    /// </summary>
    public static void Swipe(string direction)
    {
        Vector2 dir;
        switch (direction)
        {
            case "up": dir = new Vector2(0, 1); break;
            case "down": dir = new Vector2(0, -1); break;
            case "left": dir = new Vector2(-1, 0); break;
            case "right": dir = new Vector2(1, 0); break;
            default:
                Console.WriteLine("swipe up|down|left|right");
                return;
        }
        Input.QueueSwipe(dir);
        Engine.RunFrames(125);
    }

    /// <summary>
    /// The active objects, each with what it shows; repeated siblings folded as `name xN`.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        List<Transform> roots = new List<Transform>();
        foreach (GameObject go in Engine.AllObjects())
        {
            if (go.transform.parent == null && go.activeInHierarchy)
            {
                roots.Add(go.transform);
            }
        }
        Print(roots, 0, false, sb);
        return sb.ToString();
    }

    static void Print(List<Transform> items, int depth, bool inCanvas, StringBuilder sb)
    {
        List<string> keys = new List<string>();
        Dictionary<string, List<Transform>> groups = new Dictionary<string, List<Transform>>();
        foreach (Transform t in items)
        {
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            StringBuilder sub = new StringBuilder();
            List<Transform> children = new List<Transform>();
            foreach (Transform child in t)
            {
                children.Add(child);
            }
            Print(children, depth + 1, inCanvas || t.GetComponent<Canvas>() != null, sub);
            string key = new string(' ', depth * 2) + t.name + Describe(t.gameObject) + "\n" + sub;
            if (!groups.ContainsKey(key))
            {
                groups[key] = new List<Transform>();
                keys.Add(key);
            }
            groups[key].Add(t);
        }
        foreach (string key in keys)
        {
            int end = key.IndexOf('\n');
            string head = key.Substring(0, end);
            if (groups[key].Count > 1)
            {
                head += " x" + groups[key].Count;
            }
            else if (!inCanvas && Own(groups[key][0].gameObject))
            {
                head += " pos=" + groups[key][0].localPosition;
            }
            sb.Append(head).Append(key.Substring(end));
        }
    }

    /// <summary>
    /// Whether the object carries one of the game's own components (its position is then shown).
    /// </summary>
    static bool Own(GameObject go)
    {
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            if (b.GetType().Assembly != typeof(MonoBehaviour).Assembly)
            {
                return true;
            }
        }
        return false;
    }

    static string Describe(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            sb.Append(" \"" + text.text + "\"");
        }
        InputField input = go.GetComponent<InputField>();
        if (input != null)
        {
            sb.Append(" [input \"" + input.text + "\"]");
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
        }
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null)
        {
            sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
        }
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            sb.Append(" sprite=" + image.sprite.name);
        }
        if (image != null && image.material != null)
        {
            sb.Append(" material=" + image.material.name);
        }
        RawImage raw = go.GetComponent<RawImage>();
        if (raw != null && raw.texture is RenderTexture)
        {
            sb.Append(" texture=" + ((RenderTexture)raw.texture).width + "x" + ((RenderTexture)raw.texture).height);
        }
        foreach (AudioSource audio in go.GetComponents<AudioSource>())
        {
            if (audio.isPlaying && audio.clip != null)
            {
                sb.Append(" playing=\"" + audio.clip.name + "\"" + (audio.loop ? " loop" : string.Empty) + " volume=" + audio.volume.ToString("0.##", CultureInfo.InvariantCulture));
            }
        }
        VideoPlayer video = go.GetComponent<VideoPlayer>();
        if (video != null && video.isPlaying)
        {
            sb.Append(string.IsNullOrEmpty(video.url) ? " [video playing]" : " [video playing " + video.url + "]");
        }
        Animation animation = go.GetComponent<Animation>();
        if (animation != null && animation.isPlaying)
        {
            sb.Append(" [animation " + animation.playing + "]");
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && animator.m_State != null)
        {
            sb.Append(" [animator " + animator.m_State + "]");
        }
        return sb.ToString();
    }
}
