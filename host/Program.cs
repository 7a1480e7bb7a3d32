using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// The start: does Unity's part. Gives the build list, loads scene 0, then runs 60 frames a second of game time as
// the player's typed commands ask (see README).
public static class Program
{
    public static int Main()
    {
        SceneManager.SetBuildList(BuildScenes.List);
        SceneManager.LoadScene(0);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "wait": Engine.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                    case "press": SetKey(argument, true); Engine.Frame(); SetKey(argument, false); break;
                    case "hold": SetKey(argument, true); Engine.Frame(); break;
                    case "release": SetKey(argument, false); Engine.Frame(); break;
                    case "click": Click(argument); Engine.Frame(); break;
                    case "show": Show(); break;
                    case "quit": return 0;
                    default: Console.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(e.Message);
            }
        }
        return 0;
    }

    private static void SetKey(string name, bool down)
    {
        KeyCode key = Enum.Parse<KeyCode>(name, true);
        if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) Input.SetMouseButton(key - KeyCode.Mouse0, down);
        else Input.SetKey(key, down);
    }

    private static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("Nothing active is named " + name);
            return;
        }
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
        {
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
        }
    }

    private static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine($"Scene: {scene.name} ({scene.buildIndex})");
        foreach (Panel panel in UnityEngine.Object.FindObjectsOfType<Panel>().Where(p => p.gameObject.activeInHierarchy && p.Shown))
        {
            Console.WriteLine($"Panel: {panel.name}");
            foreach (TMP_Text text in panel.GetComponentsInChildren<TMP_Text>())
            {
                if (!string.IsNullOrWhiteSpace(text.text)) Console.WriteLine($"  {text.name}: {text.text}");
            }
        }
    }
}
