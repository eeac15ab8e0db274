using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays on a freshly built scene, through the start's own commands, with what the game
/// prints captured.
/// </summary>
public abstract class PlayTest : IDisposable
{
	private readonly TextWriter m_console = Console.Out;
	private readonly StringWriter m_output = new StringWriter();

	protected PlayTest()
	{
		PlayerPrefs.DeleteAll();
		Prepare();
		System.Environment.SetEnvironmentVariable("FACEBOOK_USER", null);
		FacebookInterface.s_instance = null;
		InappPurchaseInterface.s_instance = null;
		AdsInterface.SharedInstance().m_levelTimings = null;
		ServerInterface.s_offline = false;
		ServerInterface.s_bestScores.Clear();
		MenuBasePage.m_gamePaused = false;
		Localization.language = "English";
		Console.SetOut(m_output);
		Scene.Build();
		Run("wait 0.5");
	}

	/// <summary>What is stored before the game starts.</summary>
	protected virtual void Prepare()
	{
	}

	public void Dispose()
	{
		Console.SetOut(m_console);
	}

	protected string Output
	{
		get { return m_output.ToString(); }
	}

	protected static Game TheGame
	{
		get { return GameHandler.Instance.Game; }
	}

	protected static GameStats Stats
	{
		get { return GameHandler.Instance.GameStats; }
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Scene.Run(command);
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	protected static void StartRound()
	{
		Run("click MainMenu PlayButtonPressed", "wait 0.5");
	}

	/// <summary>Picks a ball, aims at the pointer position (x, y) and lets go.</summary>
	protected static void Throw(float x, float y)
	{
		Run("touch 525 280", "wait 1.5", "move " + x + " " + y, "wait 0.5", "release", "wait 2.5");
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.05f, "expected " + expected + ", was " + actual);
	}
}
