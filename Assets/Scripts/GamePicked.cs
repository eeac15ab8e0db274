/*
 * Picked state: while the tap is held, the ball follows the pointer's ray and the vertical pointer
 * position sets the throw angle. After a short delay the aim target also follows the pointer.
 * Releasing requests GS_THROW, and the launch itself happens in OnExit: the ball is made visible
 * again, its trail is enabled, physics is switched on and it gets the base class's computed
 * velocity. The pitcher's head looks at the target and its right hand is pinned to the ball
 * through IK.
 */
using UnityEngine;

public class GamePicked : GameStateBase
{
    /// <summary>
    /// The throw angle ranges from m_angleMin at the rectangle's bottom to m_angleMin plus this
    /// value at its top.
    /// </summary>
    public float m_angleScaleFactor = 18f;
    public float m_angleMin = 0f;
    private float m_lookAtWeight;
    private float m_lookSmoother = 1f;
    private float m_pickThrowTimer = 0;

    public GamePicked()
        : base(Game.eGameState.GS_PICKED)
    {
        Start();
    }
	/// <summary>
	/// Static, so it is shared by all instances and stays true after the first throw made during a
	/// game.
	/// </summary>
	public static bool m_isThrown = false;
    public override void Update()
    {
        if (m_game.m_pickedBall.m_ball)
        {
            m_pickThrowTimer += Time.deltaTime;
            if (m_game.m_pickedBall.m_ball && InputManager.Tap())
            {
                Ray ray = Camera.main.ScreenPointToRay(m_game.GetMousePos());
                Vector3 targetPos = ray.GetPoint(m_game.m_hitDistance);
                m_game.m_pickedBall.m_transform.position = Vector3.Lerp(m_game.m_pickedBall.m_transform.position, targetPos, m_game.m_ballPickLerp * Time.deltaTime);

                UpdateAngle();
                UpdateLineRenderer();
                UpdateTarget();

            }
            else if (!InputManager.Tap())
            {
                m_pickThrowTimer = 0;
                m_game.RequestState(Game.eGameState.GS_THROW);

            }
        }
        base.Update();
    }

    public override void UpdateIK()
    {
        // Head look-at eases in at deltaTime times 1, much slower than GameIdle's hand blend,
        // while hand IK is at full weight at once.
        m_lookAtWeight = Mathf.Lerp(m_lookAtWeight, 1f, Time.deltaTime * m_lookSmoother);

        m_game.PitcherAnimator.SetLookAtWeight(m_lookAtWeight);
        m_game.PitcherAnimator.SetLookAtPosition(m_game.m_target.position);

        m_game.PitcherAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);

        if (m_game.m_pickedBall.m_ball != null)
        {
            Transform rightHand = m_game.PitcherAnimator.GetBoneTransform(HumanBodyBones.RightHand);
            Vector3 offset = rightHand.up * m_game.m_pickPosOffset.x +
                            rightHand.right * m_game.m_pickPosOffset.y +
                            rightHand.forward * m_game.m_pickPosOffset.z;
            m_game.PitcherAnimator.SetIKPosition(AvatarIKGoal.RightHand, m_game.m_pickedBall.m_transform.position + offset);
        }
    }

    /// <summary>
    /// Because GetMousePos clamps, lerpValue stays between 0 and 1; y 175 within 150 to 200 gives
    /// 0.5, so the angle is 9 with the defaults.
    /// </summary>
    private void UpdateAngle()
    {
        Vector2 mousePos = m_game.GetMousePos();
        float lerpValue = (mousePos.y - m_game.m_mousePosMin.y) / (m_game.m_mousePosMax.y - m_game.m_mousePosMin.y);
        m_fixedAngle = m_angleMin + lerpValue * m_angleScaleFactor;
    }

    private void UpdateTarget()
    {
        // m_timer is reset in OnEnter, so the target stays put for m_waitBeforeDrawingLine seconds
        // after each pick.
        if (m_timer < m_game.m_waitBeforeDrawingLine)
            return;

        Vector2 mousePos = m_game.GetMousePos();
        float posFacX = (mousePos.x - m_game.m_mousePosMin.x) / (m_game.m_mousePosMax.x - m_game.m_mousePosMin.x);
        float posFacY = (mousePos.y - m_game.m_mousePosMin.y) / (m_game.m_mousePosMax.y - m_game.m_mousePosMin.y);
        Vector3 targetPos = new Vector3();
        // Because targetMin.x exceeds targetMax.x, moving the pointer right moves the target
        // toward negative x; posFacX 0.5 gives -1.5 and posFacY 0.5 gives 3.2.
        targetPos.x = posFacX * (m_game.m_targetMax.x - m_game.m_targetMin.x) + m_game.m_targetMin.x;
        targetPos.y = posFacY * (m_game.m_targetMax.y - m_game.m_targetMin.y) + m_game.m_targetMin.y;
        targetPos.z = m_game.m_target.position.z;
        m_game.m_target.position = targetPos;
    }

    public override void OnEnter()
    {
        m_lookAtWeight = 0f;
        m_timer = 0f;
        base.OnEnter();
    }

    /// <summary>
    /// A throw happens only while in game; when the round has ended, leaving this state just hides
    /// the fake ball.
    /// </summary>
    public override void OnExit()
    {
        m_game.m_fakeBall.SetActive(false);
        if (m_game.InGame)
        {
			if(!GameHandler.Instance.GameStats.TutorialPlayed)
			{
				m_game.SetTutorialState(Game.eTutorialState.eT_NONE);	
			}
			m_game.m_cameraManager.SetFollow();
            if (m_game.m_pickedBall.m_ball)
            {
                m_game.m_pickedBall.m_ball.gameObject.renderer.enabled = true;
                // Points m_ballTrail at the thrown ball's trail, the one GameIdle.OnEnter later
                // disables.
                m_game.m_ballTrail = m_game.m_pickedBall.m_ball.GetComponent<TrailRenderer>();
                m_game.m_ballTrail.enabled = true;
                m_game.m_lineRenderer.gameObject.SetActive(false);
                // Physics must be switched back on before the velocity is set, or the kinematic
                // body would not move with it.
                m_game.m_pickedBall.m_rigidbody.isKinematic = false;
                m_game.m_pickedBall.m_rigidbody.velocity = CalculateVelocity();
            }
			m_isThrown = true;
            m_game.m_pickedBall.m_ball.Throw();
        }
        base.OnExit();
    }
}
