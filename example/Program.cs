// The start: plays Unity's part as the host of the game's scripts. Reads commands on standard input, one a line,
// and prints what the game does (logs, sounds, scenes, URLs, ad calls, server posts).
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Commands.Setup();
		Host.Printer = Console.WriteLine;
		string line;
		while ((line = Console.ReadLine()) != null) Commands.Run(line);
	}
}
