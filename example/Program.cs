// The host's part, as ../shared/SCENES.md sets out: loads Levels, then plays the commands read from standard input,
// one a line, until the input ends, `quit`, or Application.Quit.
using System;

Host.Start();
string line;
while (!UnityEngine.Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
	Host.Command(line);
