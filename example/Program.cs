using System;

/// <summary>
/// The start: loads the scene and runs its first frame, then reads one command a line from standard
/// input and runs frames.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		UnityEngine.Engine.RunFrame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Scene.Run(line))
				break;
		}
	}
}
