// Starts the game on the example host and runs the commands read from standard input.
using System;

public static class Program
{
	public static void Main()
	{
		Host host = new Host(Console.Out);
		Console.WriteLine("Working folder: " + host.WorkingFolder);
		string line;
		while ((line = Console.ReadLine()) != null) host.Run(line);
		host.PrintRepeatedErrors();
	}
}
