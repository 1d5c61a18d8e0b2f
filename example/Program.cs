// Starts the game in its first scene and reads the host's commands, one a line, from standard input.
using System;
using System.Linq;

string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Splash";
Host.Start(scene, !args.Contains("--no-accelerometer"));
string line;
while ((line = Console.ReadLine()) != null && Host.Do(line)) { }
