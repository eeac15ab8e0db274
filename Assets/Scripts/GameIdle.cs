/*
 * Idle state: waits for a tap inside the input rectangle, then takes a free ball from the spawner,
 * freezes its physics and starts the grab animation. While the tap is held it eases the ball
 * toward the pointer, and once the animator reaches GrabIdle it requests GS_PICKED. Letting go
 * earlier returns the ball to the spawner. UpdateIK bends the pitcher's right hand toward the
 * ball, and OnEnter resets the pitcher and ends the game when no balls remain.
 */
using UnityEngine;

public class GameIdle : GameStateBase
{
    /// <summary>
    /// Advanced in both Update and UpdateIK while a ball is held, so both thresholds count the time
    /// added by both calls.
    /// </summary>
    private float m_pickedTime = 0;
    private float m_lookAtWeight;
    private float m_lookSmoother = 12f;

    public GameIdle()
        : base(Game.eGameState.GS_IDLE)
    {
        Start();
    }

    public override void Update()
    {

        // While the level is complete, the game is not running or play is paused, no input is read
        // and base.Update is skipped as well.
        if ((GameHandler.Instance.GameManager.m_loadedLevel && GameHandler.Instance.GameManager.m_loadedLevel.m_levelComplete) || !m_game.InGame || MenuBasePage.m_gamePaused)
        {
            return;
        }
        m_game.m_cameraManager.GoBack();
        if (m_game.m_pickedBall.m_ball == null && InputManager.Tap())
        {
			if(m_game.IsPosBetweenRect(InputManager.MousePos()))
            {
				//Show Tween of tapRect
				if(GameHandler.Instance.GameStats.TutorialPlayed)
				{
					for(int i = 0; i < m_game.m_tapRectTween.Length; ++i)
					{
						m_game.m_tapRectTween[i].Play(false);
					}
				}
				
                m_pickedTime = 0f;
                m_lookAtWeight = 0;
                m_game.m_pickedBall.m_ball = GameHandler.Instance.BallSpawner.GetFreeBall();


                m_game.m_pickedBall.m_transform = m_game.m_pickedBall.m_ball.gameObject.transform;
                m_game.m_pickedBall.m_rigidbody = m_game.m_pickedBall.m_ball.rigidbody;

                GameHandler.Instance.BallSpawner.BallPicked(m_game.m_pickedBall.m_ball);
                m_game.m_pickedBall.m_rigidbody.isKinematic = true;
                // The ball is held 2 world units along the ray from the camera through the
                // pointer.
                m_game.m_hitDistance = 2f;
                Debug.Log(m_game.m_hitDistance);

                m_game.SetAnimationState(1);
            }

        }
        else if (m_game.m_pickedBall.m_ball && InputManager.Tap())
        {
            m_pickedTime += Time.deltaTime;
            // After 1.125 seconds the real ball is hidden and the fake one shown; each frame the
            // ball moves m_ballPickLerp times deltaTime of the remaining distance, for example 10
            // times 0.016 gives 16 percent.
            if (m_pickedTime > 1.125f)
            {
                m_game.m_fakeBall.SetActive(true);
                m_game.m_pickedBall.m_ball.gameObject.renderer.enabled = false;
                Ray ray = Camera.main.ScreenPointToRay(m_game.GetMousePos());
                Vector3 targetPos = ray.GetPoint(m_game.m_hitDistance);
                
                m_game.m_pickedBall.m_transform.position = Vector3.Lerp(m_game.m_pickedBall.m_transform.position, targetPos, m_game.m_ballPickLerp * Time.deltaTime);
            }

            // The hand-off to the picked state waits for the animator to reach GrabIdle, not for a
            // fixed time.
            if (m_game.IsInAnimationState(2))
            {
                m_game.RequestState(Game.eGameState.GS_PICKED);
            }
        }
        else if (m_game.m_pickedBall.m_ball)
        {
            GameHandler.Instance.BallSpawner.BallUnpicked(m_game.m_pickedBall.m_ball);
            m_game.m_pickedBall.m_ball = null;
            m_game.SetAnimationState(0);
			
			//Hide Tween of tapRect
			for(int i = 0; i < m_game.m_tapRectTween.Length; ++i)
			{
				m_game.m_tapRectTween[i].Play(true);
			}
        }
        base.Update();
    }
	
	
	private void TutorialSetDragState()
	{
	}

    /// <summary>
    /// Waits for 0.6 seconds in the state and then for a further second of holding before it blends
    /// the hand in; the weight eases toward 1 by deltaTime times 12, about 20 percent of the gap
    /// per frame at 60 fps.
    /// </summary>
    public override void UpdateIK()
    {
        if (m_timer < 0.6f)
            return;

        if (m_game.m_pickedBall.m_ball == null)
            return;

        m_pickedTime += Time.deltaTime;
        if (m_pickedTime < 1f)
            return;

        m_lookAtWeight = Mathf.Lerp(m_lookAtWeight, 1f, Time.deltaTime * m_lookSmoother);

        m_game.PitcherAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, m_lookAtWeight);

        if (m_game.m_pickedBall.m_ball != null)
        {
            Transform rightHand = m_game.PitcherAnimator.GetBoneTransform(HumanBodyBones.RightHand);
            // The offset is set in the hand's own axes: x along up, y along right, z along
            // forward.
            Vector3 offset = rightHand.up * m_game.m_pickPosOffset.x +
                            rightHand.right * m_game.m_pickPosOffset.y +
                            rightHand.forward * m_game.m_pickPosOffset.z;
            m_game.PitcherAnimator.SetIKPosition(AvatarIKGoal.RightHand, m_game.m_pickedBall.m_transform.position + offset);
        }
    }


    public override void OnEnter()
    {
        // EndGame calls Game.OnEnd, which sets InGame to false, so the tutorial tap hint below is
        // then skipped; the rest of OnEnter still runs.
        if (GameHandler.Instance.BallSpawner.GetBallCount() <= 0)
        {
			GameHandler.Instance.Game.m_sorryTimeOut.SetActive(false);
            GameHandler.Instance.MenuManager.RequestPage(Menu.eMenuStates.MS_GAME_OVER);
            GameHandler.Instance.GameManager.EndGame();
        }

		m_game.m_lineRenderer.gameObject.SetActive(false);
        m_game.SetAnimationState(0);

        // The trail is disabled only while a ball reference remains, before that reference is
        // cleared.
        if (m_game.m_pickedBall.m_ball)
            m_game.m_ballTrail.enabled = false;
        m_game.m_pickedBall.m_ball = null;
		
		for(int i = 0; i < m_game.m_tapRectTween.Length; ++i)
		{
			m_game.m_tapRectTween[i].Play(true);
		}
		
		m_lookAtWeight = 0;
		m_pickedTime = 0;
		
		// Resets the pitcher to the pose recorded in Game.Start, undoing any movement from the
		// last throw.
		m_game.m_pitcher.transform.position = m_game.m_pitcherInitialPos ;
		m_game.m_pitcher.transform.eulerAngles = m_game.m_pitcherInitialRot ;
		// After the round has ended, the try-again hint set by Game.OnEnd stays.
		if(!GameHandler.Instance.GameStats.TutorialPlayed && m_game.InGame)
		{
			m_game.SetTutorialState(Game.eTutorialState.eT_TAP_MSSG_TAP);
		}
        base.OnEnter();
    }

    /// <summary>
    /// Leaving idle raises m_timerStarted; LoadLevel lowers it again for each new level.
    /// </summary>
    public override void OnExit()
    {
        m_pickedTime = 0;
        GameHandler.Instance.Game.m_timerStarted = true;
        base.OnExit();
    }
}
