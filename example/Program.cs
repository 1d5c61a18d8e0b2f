// Starts the game in its first scene and reads the host's commands, one a line, from standard input.
using System;
using System.Linq;

string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Splash";
Host.Start(scene, !args.Contains("--no-accelerometer"));
string line;
bool running = true;
while (running && (line = Console.ReadLine()) != null)
{
	try { running = Host.Do(line); }
	catch (Exception e) { Console.WriteLine("cannot do '" + line + "': " + e.Message); }
}
