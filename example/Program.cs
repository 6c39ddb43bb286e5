// The host's part, which Unity plays in the real game: it makes the root object with GameLogic,
// runs frames of 1/30 s, and reads typed commands. After each command it prints the shown pages.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

const float Frame = 1f / 30;
new GameObject("GameLogic").AddComponent<GameLogic>();
// GameLogic loads in three steps, one per Update: static data, saved data, then the home state.
// RunFrame walks a copy of the behaviour list, so a behaviour added during the third frame first
// runs in the fourth.
Run(4);
Print();
Console.WriteLine("commands: tap NAME, drag NAME DX DY, wait SECONDS, quit");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Each word becomes a number read with the invariant culture, or NaN when it is not one. For
    // example, "drag Pad 30 -40" gives NaN, NaN, 30, -40.
    float[] numbers = Array.ConvertAll(words, word => float.TryParse(word, CultureInfo.InvariantCulture, out float n) ? n : float.NaN);
    // The key is the first word plus the word count, so "tap Button_Play" becomes "tap 2". A wrong
    // number of words then falls through to the usage line.
    string command = words.Length > 0 ? words[0] + " " + words.Length : "";
    bool found = true;
    if (command == "quit 1")
    {
        break;
    }
    else if (command == "tap 2")
    {
        found = EngineLoop.Tap(words[1]);
    }
    else if (command == "drag 4" && !float.IsNaN(numbers[2] + numbers[3]))
    {
        found = EngineLoop.Drag(words[1], numbers[2], numbers[3]);
    }
    else if (command == "wait 2" && numbers[1] >= 0)
    {
        // One frame fewer than the seconds cover, rounded up, because Run(1) below adds the last
        // one. "wait 0" gives -1, so Run does nothing and only that one frame passes.
        Run((int)Math.Ceiling(numbers[1] / Frame) - 1);
    }
    else
    {
        Console.WriteLine("commands: tap NAME, drag NAME DX DY, wait SECONDS, quit");
        continue;
    }
    if (!found)
    {
        Console.WriteLine($"nothing shown matches {words[1]}");
    }
    // One frame lets the command's effects run before the pages print.
    Run(1);
    Print();
}

static void Run(int frames)
{
    for (int i = 0; i < frames; i++)
    {
        EngineLoop.RunFrame(Frame);
    }
}

// Each shown page, then its active texts with their values and its active buttons.
static void Print()
{
    Transform root = UIManager.Instance.uiRoot;
    for (int i = 0; i < root.childCount; i++)
    {
        if (root.GetChild(i).gameObject.activeSelf)
        {
            Console.WriteLine($"[{root.GetChild(i).name}]");
            PrintNodes(root.GetChild(i), "");
        }
    }
    Console.WriteLine();
}

static void PrintNodes(Transform node, string path)
{
    for (int i = 0; i < node.childCount; i++)
    {
        Transform child = node.GetChild(i);
        if (!child.gameObject.activeSelf)
        {
            continue;
        }
        // The names are joined with "/" so a printed path ends the way EngineLoop's matching
        // expects and can be typed back.
        string childPath = path + child.name;
        Text text = child.GetComponent<Text>();
        if (text != null)
        {
            Console.WriteLine($"  {childPath}: {text.text}");
        }
        if (child.GetComponent<Button>() != null)
        {
            Console.WriteLine($"  button {childPath}");
        }
        PrintNodes(child, childPath + "/");
    }
}
