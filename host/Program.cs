// The start: plays the scene of Scene.cs in real time, 60 frames a second, handing it standard input a
// line at a time and printing the shown text whenever it changes.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

var lines = new ConcurrentQueue<string>();
var ended = false;
new Thread(() =>
{
    for (string line; (line = Console.ReadLine()) != null;) lines.Enqueue(line);
    Volatile.Write(ref ended, true);
}) { IsBackground = true }.Start();

Scene.Build();
string shown = null;
for (int frame = 0; ; frame++)
{
    Engine.Frame(1 / 60f);
    var text = Scene.Shown();
    if (text != shown) Print(shown = text);
    if (frame % Scene.LineGap == 0)
    {
        if (lines.TryDequeue(out var line)) Scene.Hand(line);
        else if (Volatile.Read(ref ended) && Scene.Idle()) break;
    }
    Thread.Sleep(1000 / 60);
}
Print(shown);

static void Print(string text) => Console.WriteLine(text + Environment.NewLine + new string('-', 40));
