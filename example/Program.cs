// The host: starts the game on a 640×1136 screen and turns typed commands into touches, 60 frames to a second of real time.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

class Program
{
	/// <summary>
	/// Real time since boot or the last resume; Frame compares it with the frame count to pace the
	/// game.
	/// </summary>
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static long frames;
	static bool background;

	static void Main(string[] args)
	{
		Player.Boot(args.Length > 0 ? args[0] : "./save");
		clock.Restart();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			float[] n = Array.ConvertAll(w[1..], s => float.Parse(s, CultureInfo.InvariantCulture));
			switch (w[0]) {
			case "tap":
				// A tap is a Began frame, then an Ended frame on the same point, then a frame with
				// no touch.
				Frame(new Touch(TouchPhase.Began, n[0], n[1]));
				Frame(new Touch(TouchPhase.Ended, n[0], n[1]));
				Frame();
				break;
			case "drag":
				Frame(new Touch(TouchPhase.Began, n[0], n[1]));
				for (int i = 1; i <= 10; i++) {
					// Ten even steps: drag 0 0 100 50 moves through (10, 5), (20, 10) … (100, 50).
					Frame(new Touch(TouchPhase.Moved, n[0] + (n[2] - n[0]) * i / 10, n[1] + (n[3] - n[1]) * i / 10));
				}
				Frame(new Touch(TouchPhase.Ended, n[2], n[3]));
				Frame();
				break;
			case "wait":
				if (background) {
					Thread.Sleep(TimeSpan.FromSeconds(n[0]));
					break;
				}
				// At 60 frames a second, wait 1.5 runs 90 frames.
				for (int i = 0; i < (int)Math.Round(n[0] * 60); i++) Frame();
				break;
			case "look":
				foreach (string l in Player.Look()) Console.WriteLine("  " + l);
				break;
			case "pause":
				background = true;
				Player.Pause(true);
				break;
			case "resume":
				background = false;
				Player.Pause(false);
				// Restarting the count and the clock keeps the paused time from being made up by a
				// burst of unpaced frames.
				frames = 0;
				clock.Restart();
				break;
			case "quit":
				Player.Quit();
				return;
			default:
				Console.WriteLine("commands: tap X Y, drag X1 Y1 X2 Y2, wait S, look, pause, resume, quit");
				break;
			}
		}
		Player.Quit();
	}

	// one frame, paced to 1/60 s of real time since the game began or came back
	static void Frame(params Touch[] touches)
	{
		Player.Frame(touches);
		frames++;
		// Frame 120 is due at 2000 ms; at 1990 ms it sleeps 10 ms, and when behind it runs at once
		// to catch up.
		long due = frames * 1000 / 60 - clock.ElapsedMilliseconds;
		if (due > 0) Thread.Sleep((int)due);
	}
}
