/// <summary>
/// The ball is in the air: the pitcher plays the throw, and play goes back to idle once the ball is gone.
/// </summary>
public class GameThrow : GameStateBase
{
	public GameThrow()
		: base(Game.eGameState.GS_THROW)
	{
		Start();
	}

	public override void Update()
	{
		if (!m_game.m_pickedBall.m_ball)
		{
			m_game.RequestState(Game.eGameState.GS_IDLE);
		}
		base.Update();
	}

	public override void OnEnter()
	{
		m_game.SetAnimationState(3);
		base.OnEnter();
	}
}
