// Starts the game on the example host and runs the commands read from standard input. An optional
// argument names the working folder of an earlier run, to play on what that run saved.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host host = args.Length > 0 ? new Host(Console.Out, args[0]) : new Host(Console.Out);
		Console.WriteLine("Working folder: " + host.WorkingFolder);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				host.Run(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
		host.PrintRepeatedErrors();
	}
}
