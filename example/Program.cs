// The host's start: builds the scene, then reads the commands of Scene.Run from standard input and
// prints the status line after each, with Debug and Application output as it happens.
using System;
using System.Linq;
using QuickGolf.Example;
using UnityEngine;

Application.logMessageReceived += (message, stackTrace, type) => Console.WriteLine((type == LogType.Error ? "ERROR " : "LOG ") + message);
var quit = false;
Application.quitting += () => quit = true;

var scene = Scene.Build(args.Contains("test-level"));
Console.WriteLine(scene.Status());
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    if (line.Trim() != "")
        Console.WriteLine(scene.Run(line));
}
