/// <summary>
/// Holds the game's main objects, each registered by the object itself as it starts.
/// </summary>
public class GameHandler
{
	private static GameHandler m_instance;

	public static GameHandler Instance
	{
		get
		{
			// Created on first use, so objects can register from Awake in any order without
			// anything setting up the handler first.
			if (m_instance == null)
				m_instance = new GameHandler();
			return m_instance;
		}
	}

	/// <summary>
	/// Each property stays null until its object calls the matching Register, and a later call of
	/// the same overload replaces the earlier object.
	/// </summary>
	public Game Game { get; private set; }
	public GameManager GameManager { get; private set; }
	public Menu MenuManager { get; private set; }
	public BallSpawner BallSpawner { get; private set; }
	public GameStats GameStats { get; private set; }

	public void Register(Game game) { Game = game; }
	public void Register(GameManager gameManager) { GameManager = gameManager; }
	public void Register(Menu menu) { MenuManager = menu; }
	public void Register(BallSpawner ballSpawner) { BallSpawner = ballSpawner; }
	public void Register(GameStats gameStats) { GameStats = gameStats; }
}
