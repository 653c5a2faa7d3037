using System;
using UnityEngine;

/// <summary>
/// The start: registers the two levels, loads the menu and plays typed commands. `defender` on the
/// command line makes the round a defender round instead of a time-attack one.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Levels.Register(args.Length > 0 && args[0] == "defender");
		Engine.LoadLevel(0);
		Engine.Play(Console.In);
	}
}
