// The host: it builds the scene and runs a frame after each command read from standard input.
using System;
using System.Globalization;
using UnityEngine;

Scene.Build();
Engine.Frame(0.02f);
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', line.StartsWith("type ") ? 3 : 4);
    GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
    float seconds = 0.02f;
    if (words[0] == "wait")
        seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
    else if (target == null)
        Console.WriteLine("No such object: " + line);
    else if (words[0] == "click")
        target.SendMessage("OnClick");
    else if (words[0] == "type")
        target.GetComponent<UIInput>().value = words[2];
    else if (words[0] == "send")
        target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
    Engine.Frame(seconds);
}
