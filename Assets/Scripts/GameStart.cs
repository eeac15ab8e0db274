/// <summary>
/// First state of a round; it goes straight on to waiting for a pick.
/// </summary>
public class GameStart : GameStateBase
{
	public GameStart()
		: base(Game.eGameState.GS_START)
	{
		Start();
	}

	public override void Update()
	{
		m_game.RequestState(Game.eGameState.GS_IDLE);
		base.Update();
	}
}
