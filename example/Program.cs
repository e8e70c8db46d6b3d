// Starts the game's first scene ("Garage", or the scene named as the argument) and reads typed commands.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "Garage");
		Console.WriteLine(Host.Help);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			var output = Host.Execute(line);
			if (output.Length > 0)
				Console.WriteLine(output);
		}
		if (Engine.SceneObjects.Any())
			Engine.Quit();
	}
}
