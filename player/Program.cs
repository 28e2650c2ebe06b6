// The console start, doing the host's part of Unity: it builds the scene that the argument names
// (0, the default, is the tutorial, 1 to 3 are the levels, "wheel" is the wheel scene) and runs the
// frames in real time, with the arrow keys as input, until the application quits or Ctrl+C.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

int scene = args.Length == 0 ? 0 : args[0] == "wheel" ? Scenes.Wheel : int.Parse(args[0]);
bool stopped = false;
Console.CancelKeyPress += (sender, e) => {
	e.Cancel = true;
	stopped = true;
};
Engine.BuildScene = Scenes.Build;
Engine.LoadScene(scene);
Stopwatch clock = Stopwatch.StartNew();
double lastFrame = 0;
while (!Engine.Quitting && !stopped) {
	// A key press holds its button or key for the frame in which it arrives.
	while (!Console.IsInputRedirected && Console.KeyAvailable) {
		switch (Console.ReadKey(true).Key) {
		case ConsoleKey.LeftArrow:
			Engine.HoldButton("Left");
			break;
		case ConsoleKey.RightArrow:
			Engine.HoldButton("Right");
			break;
		case ConsoleKey.UpArrow:
			Engine.HoldKey(KeyCode.UpArrow);
			break;
		case ConsoleKey.DownArrow:
			Engine.HoldKey(KeyCode.DownArrow);
			break;
		}
	}
	Thread.Sleep(16);
	double now = clock.Elapsed.TotalSeconds;
	Engine.RunFrame((float)(now - lastFrame));
	lastFrame = now;
}
Scenes.Materials.Dispose();
