using System;

/// <summary>
/// The start: loads the scene, then reads one command a line from standard input and runs frames.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Scene.Run(line))
				break;
		}
	}
}
