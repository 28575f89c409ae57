// The start program: `dotnet run --project host [-- SCENE]` opens SCENE (Home by default), then runs commands from standard input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "Home");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			var output = Host.Command(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}
