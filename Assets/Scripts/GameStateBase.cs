/*
 * The base for Game's states: each keeps its ID, fetches the Game in Start, restarts its timer in
 * OnEnter, and asks the game's TrajectoryHelper for the velocity and arc at m_fixedAngle.
 */
using UnityEngine;

/// <summary>
/// One state of Game's state machine; m_timer counts the seconds spent in the state.
/// </summary>
public class GameStateBase
{
	protected Game m_game;
	protected float m_timer;
	protected float m_fixedAngle;
	private Game.eGameState m_stateID;

	public GameStateBase(Game.eGameState stateID)
	{
		m_stateID = stateID;
	}

	public Game.eGameState GetStateID()
	{
		return m_stateID;
	}

	/// <summary>
	/// Must run before any member that uses m_game; GameStart and GameThrow call it from their
	/// constructors.
	/// </summary>
	public void Start()
	{
		m_game = GameHandler.Instance.Game;
	}

	public virtual void Update()
	{
		m_timer += Time.deltaTime;
	}

	public virtual void UpdateIK()
	{
	}

	public virtual void OnEnter()
	{
		m_timer = 0;
	}

	public virtual void OnExit()
	{
	}

	protected Vector3 CalculateVelocity()
	{
		return m_game.m_trajectoryHelper.CalculateVelocity(m_fixedAngle);
	}

	protected void UpdateLineRenderer()
	{
		m_game.m_trajectoryHelper.UpdateLineRenderer(m_fixedAngle, m_timer);
	}
}
