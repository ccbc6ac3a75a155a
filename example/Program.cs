// Starts the game as Unity would and reads a user's commands from standard input, one a line,
// until Quit, Escape or the end of input.
using System;

Commands commands = new Commands();
Console.WriteLine(Commands.Help);
string line;
while (!commands.Ended && (line = Console.ReadLine()) != null)
    commands.Run(line);
