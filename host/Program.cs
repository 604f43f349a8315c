// The start: runs the game the way the Unity player did, at 30 frames a second, and reads typed commands
// between frames (see README). Usage: dotnet run --project host [-- firstScene=Boot field=value ...]
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

public static class Program {
	public static void Main(string[] args) {
		using (HostSession session = new HostSession(args)) {
			BlockingCollection<string> lines = new BlockingCollection<string>();
			new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null) {
					lines.Add(line);
				}
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();

			Stopwatch clock = Stopwatch.StartNew();
			long frames = 0;
			while (!session.Quit) {
				string line;
				if (session.Idle && lines.TryTake(out line)) {
					string output = session.Run(line);
					if (output.Length > 0) {
						Console.Write(output);
					}
				} else if (session.Idle && lines.IsCompleted) {
					break;
				} else {
					session.Step();
				}
				frames++;
				long ahead = frames * 1000 / 30 - clock.ElapsedMilliseconds;
				if (ahead > 0) {
					Thread.Sleep((int)ahead);
				}
			}
		}
	}
}
