/*
 * Runs the match as a small state machine whose states (start, idle, picked, throw) share this
 * component's scene references and the held-ball record in m_pickedBall. Update runs the current
 * state, then applies any pending request, so a state switch always lands between two state
 * updates and calls OnExit on the old state and OnEnter on the new one. Start must run before any
 * request, because it allocates the state table, fills it and sets the screen rectangle that
 * bounds pointer input. Besides routing, it toggles tutorial hint sprites, switches music volume
 * between menu and game, and spawns pooled hit effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    /// <summary>
    /// GS_COUNT is not a playable state: it sizes the state table and is the upper bound that
    /// RequestState and ForceState reject.
    /// </summary>
    public enum eGameState
    {
        GS_START,
        GS_IDLE,
        GS_PICKED,
        GS_THROW,
        GS_COUNT
    }

    /// <summary>
    /// eT_NONE has no case in SetTutorialState, so choosing it just leaves every hint sprite from
    /// index 4 upward hidden.
    /// </summary>
    public enum eTutorialState
    {
        eT_TAP_MSSG_TAP,
        eT_TAP_MSSG_DRAG,
        eT_TAP_MSSG_RELEASE,
        eT_TRY_AGAIN,
        eT_WELL_DONE,

        eT_NONE
    }

    /// <summary>
    /// Caches the held ball's components so states avoid per-frame lookups; m_ball being null is
    /// how every state tells that no ball is held.
    /// </summary>
    public struct sBall
    {
        public Ball m_ball;
        public Transform m_transform;
        public Rigidbody m_rigidbody;
    }

    public CameraManager m_cameraManager;
    public GameObject m_fakeBall;
    public float m_ballPickLerp;
    public LineRenderer m_lineRenderer;
    public Transform m_lineRendererTransform;
    public Transform m_lineRendererChild;
    public Transform m_lineRendererExit;
    public float m_waitBeforeDrawingLine;
    public Transform m_target;
    public GameObject m_pitcher;
    private Animator m_pitcherAnimator;
    public Vector3 m_pickPosOffset;
    public sBall m_pickedBall;
    public float m_hitDistance;
    public UISprite[] m_tapRect;
    public TweenAlpha[] m_tapRectTween;
	public Camera m_nGUICamera;
	public GameObject m_CamPos;
	
	
	public AudioSource m_ambientSound;
	public AudioSource m_musicSound;
	public float m_musicVolumeMenu;
	public float m_musicVolumeGame;
	
	public TrailRenderer m_ballTrail;
	public ParticleSystem m_glassSpark;
	public GameObject m_groundDust;
	
	public GameObject m_gloveHitEffect;
	public GameObject m_bombHitEffect;
	public AudioSource m_ExplosionMusic;
	
	/// <summary>
	/// Number of instances pre-created for each effect prefab in EffectsPool.
	/// </summary>
	private int m_effectInstances = 3;
	/// <summary>
	/// Effects currently tracked as live; GenerateEffect removes all of them before spawning a new
	/// one.
	/// </summary>
	public List<VFX> m_effect;
	public TweenAlpha m_doubleHit;
	public float m_lastHitAt;

	public GameObject m_sorryTimeOut; 
	//Tutorial Mode
	[HideInInspector]
	public bool	m_tutorial;
	[HideInInspector]
	public eTutorialState m_tutorialState = eTutorialState.eT_TAP_MSSG_TAP;
	
    [HideInInspector]
    public bool m_timerStarted = false;

    public bool InGame
    {
        get
        {
            return m_inGame;
        }
    }

    public Animator PitcherAnimator
    {
        get { return m_pitcherAnimator; }
    }

    /// <summary>
    /// GameIdle passes 1 when a ball is picked and 0 to go back to idle; the transitions themselves
    /// live in the Animator controller.
    /// </summary>
    public void SetAnimationState(int state)
    {
        m_pitcherAnimator.SetInteger("StateSwitcher", state);
    }

    /// <summary>
    /// Hashed once per class so IsInAnimationState compares integers rather than strings each
    /// frame; they must match the full path names of states on layer 0.
    /// </summary>
    private static int m_asIdleFirst = Animator.StringToHash("Base Layer.IdleFirst");
    private static int m_asGrab = Animator.StringToHash("Base Layer.Grab");
    private static int m_asGrabIdle = Animator.StringToHash("Base Layer.GrabIdle");
    private static int m_asThrow = Animator.StringToHash("Base Layer.Throw");

    /// <summary>
    /// Maps 0 to IdleFirst, 1 to Grab, 2 to GrabIdle and 3 to Throw by comparing the current
    /// state's hash on layer 0; any other number returns false.
    /// </summary>
    public bool IsInAnimationState(int state)
    {
        AnimatorStateInfo stateInfo = m_pitcherAnimator.GetCurrentAnimatorStateInfo(0);
        switch (state)
        {
            case 0:
                return stateInfo.nameHash == m_asIdleFirst;
            case 1:
                return stateInfo.nameHash == m_asGrab;
            case 2:
                return stateInfo.nameHash == m_asGrabIdle;
            case 3: 
                return stateInfo.nameHash == m_asThrow;
            default:
                return false;
        }
    }

	private bool m_inGame = false;
    private Vector3 m_currentMousePos;
    private GameStateBase[] m_states;
    private GameStateBase m_currentState;
    private GameStateBase m_requestedState;
    private GameStateBase m_lastState;
    private Vector3 m_dotRectPos;
    [HideInInspector]
    public TrajectoryHelper m_trajectoryHelper;
    [HideInInspector]
    public Vector2 m_targetMin;
    [HideInInspector]
    public Vector2 m_targetMax;
    [HideInInspector]
    public Vector2 m_mousePosMin;
    [HideInInspector]
    public Vector2 m_mousePosMax;

    /// <summary>
    /// True until the first OnStart, which is the only call that requests GS_START.
    /// </summary>
    private bool m_once = true;
    [HideInInspector]
    public Vector3 m_pitcherInitialPos;
    [HideInInspector]
    public Vector3 m_pitcherInitialRot;

    public GameStateBase CurrentState
    {
        get { return m_currentState; }
    }

    /// <summary>
    /// Order matters here: m_states must exist before RegisterState, and the input rectangle must
    /// be set before the tap sprites are placed from it.
    /// </summary>
    void Start()
    {


        m_musicSound.volume = m_musicVolumeMenu;
        m_targetMin = new Vector2(1.1f, 1.5f);
        m_targetMax = new Vector2(-4.1f, 4.9f);
        // The input rectangle is in screen pixels with y growing upward; on a 1000x500 screen it
        // spans x 400 to 650 and y 150 to 200.
        m_mousePosMin = new Vector2(Screen.width * 0.4f, 0.30f * Screen.height);
        m_mousePosMax = new Vector2(Screen.width * 0.65f, 0.4f * Screen.height);

        m_pitcherAnimator = m_pitcher.GetComponent<Animator>();
        m_trajectoryHelper = GetComponent<TrajectoryHelper>();
        m_states = new GameStateBase[(int)eGameState.GS_COUNT];
        GameHandler.Instance.Register(this);

        EffectsPool(m_gloveHitEffect);
        EffectsPool(m_bombHitEffect);
        
        m_pitcherInitialPos = m_pitcher.transform.position;
        m_pitcherInitialRot = m_pitcher.transform.eulerAngles;
		
		m_dotRectPos = new Vector3(m_mousePosMin.x, m_mousePosMin.y, 0);
        RegisterState(new GameStart());
        RegisterState(new GameThrow());
        RegisterState(new GameIdle());
        RegisterState(new GamePicked());
		
		
		// Sprites 0 to 3 sit on the rectangle's corners: top-left, top-right, bottom-left,
		// bottom-right.
		m_tapRect[0].transform.localPosition = GetScreenToGuiSpace(new Vector3(m_mousePosMin.x, m_mousePosMax.y, 0), m_tapRect[0].transform.parent, m_nGUICamera); 
		
		
		m_tapRect[1].transform.localPosition = GetScreenToGuiSpace(new Vector3(m_mousePosMax.x, m_mousePosMax.y, 0), m_tapRect[1].transform.parent, m_nGUICamera); 
		
		
		m_tapRect[2].transform.localPosition = GetScreenToGuiSpace(new Vector3(m_mousePosMin.x, m_mousePosMin.y, 0), m_tapRect[2].transform.parent, m_nGUICamera); 
		
		
		m_tapRect[3].transform.localPosition = GetScreenToGuiSpace(new Vector3(m_mousePosMax.x, m_mousePosMin.y, 0), m_tapRect[3].transform.parent, m_nGUICamera);
		
		
		
		// Sprite 4 sits at the rectangle's centre; on the 1000x500 example that is (525, 175).
		m_tapRect[4].transform.localPosition = GetScreenToGuiSpace(new Vector3((m_mousePosMax.x - m_mousePosMin.x) * 0.5f + m_mousePosMin.x, (m_mousePosMax.y - m_mousePosMin.y) * 0.5f + m_mousePosMin.y, 0), m_tapRect[4].transform.parent, m_nGUICamera);
		
		// Sprites 5 and 6 share one spot, centred horizontally and 7 pixels above the rectangle's
		// top edge.
		m_tapRect[5].transform.localPosition = GetScreenToGuiSpace(new Vector3((m_mousePosMax.x - m_mousePosMin.x) * 0.5f + m_mousePosMin.x , m_mousePosMax.y + 7, 0), m_tapRect[5].transform.parent, m_nGUICamera);
		
		m_tapRect[6].transform.localPosition = GetScreenToGuiSpace(new Vector3((m_mousePosMax.x - m_mousePosMin.x) * 0.5f + m_mousePosMin.x , m_mousePosMax.y + 7, 0), m_tapRect[6].transform.parent, m_nGUICamera);
		
		
		// Only the corner sprites 0 to 3 stay visible; the hint sprites start hidden until
		// SetTutorialState shows one.
		for(int i = 4; i < m_tapRect.Length; ++i)
		{
			m_tapRect[i].gameObject.SetActive(false);	
				
		}
		
		
	}
	
	
	
	
	/// <summary>
	/// Hides every hint sprite from index 4 upward and then shows at most one, so only one hint is
	/// ever visible; the try-again and well-done cases need m_tapRect to hold at least nine
	/// entries.
	/// </summary>
	public void SetTutorialState(eTutorialState state)
	{
		m_tutorialState = state;
		
		for(int i = 4; i < m_tapRect.Length; ++i)
		{
			m_tapRect[i].gameObject.SetActive(false);	
	
		}
		
		
		switch(m_tutorialState)
		{
		case eTutorialState.eT_TAP_MSSG_TAP:
			m_tapRect[4].gameObject.SetActive(true);
			break;
		case eTutorialState.eT_TAP_MSSG_DRAG:
			m_tapRect[5].gameObject.SetActive(true);
			break;
		case eTutorialState.eT_TAP_MSSG_RELEASE:
			m_tapRect[6].gameObject.SetActive(true);
			break;
		case eTutorialState.eT_TRY_AGAIN:
			m_tapRect[7].gameObject.SetActive(true);
			break;
		case eTutorialState.eT_WELL_DONE:
			m_tapRect[8].gameObject.SetActive(true);
			// Invoke looks the method up by name, so renaming SetTutorialMessageOff would silently
			// stop the well-done hint from clearing after 3 seconds.
			Invoke("SetTutorialMessageOff", 3.0f);
			break;
		default:
			break;
			
		}
		
	}
	
	void SetTutorialMessageOff()
	{
		SetTutorialState(eTutorialState.eT_NONE);	
	}

    /// <summary>
    /// The slot comes from the state's own ID, so registering a second state with the same ID
    /// replaces the first.
    /// </summary>
    public void RegisterState(GameStateBase state)
    {
        m_states[(int)state.GetStateID()] = state;
    }

    /// <summary>
    /// Only records the wish; ChangeState applies it after the current state's Update, and if
    /// several requests come in one frame the last one wins.
    /// </summary>
    public void RequestState(eGameState state)
    {
        if (state >= eGameState.GS_COUNT)
            return;

        m_requestedState = m_states[(int)state];
    }

    /// <summary>
    /// Sets the requested state as well, so the next ChangeState sees nothing to do; the previous
    /// state's OnExit is not called.
    /// </summary>
    private void ForceState(eGameState state)
    {
        if (state >= eGameState.GS_COUNT)
            return;

        m_currentState = m_states[(int)state];
        m_requestedState = m_states[(int)state];
        m_currentState.OnEnter();
    }

    /// <summary>
    /// Requesting the state that is already current does nothing, so a state is never re-entered
    /// this way; on the first switch there is no previous state to exit.
    /// </summary>
    private void ChangeState()
    {
        if (m_currentState != m_requestedState)
        {
            m_lastState = m_currentState;
            m_currentState = m_requestedState;

            if (m_lastState != null)
                m_lastState.OnExit();

            m_currentState.OnEnter();
        }
    }

    /// <summary>
    /// Clamps the pointer into the input rectangle; on the 1000x500 example a pointer at (900, 100)
    /// yields (650, 150).
    /// </summary>
    public Vector2 GetMousePos()
    {
        Vector2 pos = InputManager.MousePos();
        pos.x = Mathf.Clamp(pos.x, m_mousePosMin.x, m_mousePosMax.x);
        pos.y = Mathf.Clamp(pos.y, m_mousePosMin.y, m_mousePosMax.y);
        return pos;
    }

    /// <summary>
    /// Bounds are inclusive on all four edges.
    /// </summary>
    public bool IsPosBetweenRect(Vector2 pos)
    {
        return (pos.x >= m_mousePosMin.x && pos.x <= m_mousePosMax.x &&
                pos.y >= m_mousePosMin.y && pos.y <= m_mousePosMax.y);
    }

    /// <summary>
    /// A state switched to here gets OnEnter this frame and its first Update on the next frame.
    /// </summary>
    void Update()
    {
        if (m_currentState != null)
            m_currentState.Update();
        ChangeState();
    }

    /// <summary>
    /// Ambient sound plays only when music is enabled, but the music volume switches either way.
    /// </summary>
    public void OnStart()
    {
        Debug.Log("Game Start");
		
		if(GameHandler.Instance.GameStats.Music)
		{
			m_ambientSound.Play();
		}
		m_musicSound.volume = m_musicVolumeGame;
		
        m_inGame = true;
        GameHandler.Instance.BallSpawner.SpawnBalls();
        m_fakeBall.SetActive(false);
        // Later starts keep the current state, except that a game left in GS_PICKED goes straight
        // to idle; since ForceState skips OnExit, GamePicked does not throw the held ball.
        if (m_once)
        {
            m_once = false;
            RequestState(eGameState.GS_START);
        }
        else if (m_currentState != null && m_currentState.GetStateID() == eGameState.GS_PICKED)
        {
            ForceState(eGameState.GS_IDLE);
        }
    }

    /// <summary>
    /// Removes any held ball and clears the record so idle sees no ball when play resumes.
    /// </summary>
    public void OnEnd()
    {
        m_inGame = false;
		
		if(GameHandler.Instance.GameStats.Music)
		{
			m_ambientSound.Stop();
		}
		m_musicSound.volume = m_musicVolumeMenu;

        if (m_pickedBall.m_ball != null)
        {
            m_pickedBall.m_ball.RemoveBall();
        }
        m_pickedBall.m_ball = null;
		
		// Until the tutorial is marked played, every round end leaves the try-again hint showing.
		if(!GameHandler.Instance.GameStats.TutorialPlayed)
		{
			SetTutorialState(eTutorialState.eT_TRY_AGAIN);	
			
		}
    }

    public void OnRestart()
    {
        OnStart();
    }

    public void OnPause()
    {

    }

    public void OnResume()
    {

    }

    public void OnGameOver()
    {

    }


    public void LoadNextSet()
    {

    }
	
	
	/// <summary>
	/// Converts pixels to a 0..1 viewport fraction clamped to the screen, then to a world point
	/// through the given camera, and finally into the local space of the given parent; x 500 on a
	/// 1000-pixel-wide screen becomes 0.5.
	/// </summary>
	public Vector3 GetScreenToGuiSpace(Vector3 pos, Transform localSpace, Camera cameraNGUI)
	{
		pos.x = Mathf.Clamp01(pos.x / Screen.width);
		pos.y = Mathf.Clamp01(pos.y / Screen.height);
		Vector3 factorPos = cameraNGUI.ViewportToWorldPoint(pos);
		return localSpace.InverseTransformPoint(factorPos);
	}

  /// <summary>
  /// Creates m_effectInstances instances of the prefab and hands them all back to the pool, so
  /// later spawns can reuse them; it also replaces m_effect with a new empty list each time it is
  /// called.
  /// </summary>
  private void EffectsPool(GameObject Prefab)
  {
    m_effect = new List<VFX>();
  	List<GameObject> tempEffect = new List<GameObject>();
    for(int i = 0; i < m_effectInstances; ++i)
	{
		tempEffect.Add(ObjectPoolManager.CreatePooled(Prefab));
	}
	
	for(int i = 0; i < m_effectInstances; ++i)
	{
		ObjectPoolManager.DestroyPooled(tempEffect[i]);
	}
	tempEffect.Clear();
  }
	
	/// <summary>
	/// Spawns at the given position with no rotation and tracks the VFX component so GenerateEffect
	/// can remove it later.
	/// </summary>
	public void AddEffect(Vector3 position, GameObject Prefab)
	{
		GameObject effect = ObjectPoolManager.CreatePooled(Prefab,position,Quaternion.identity);
		m_effect.Add(effect.GetComponent<VFX>());
	}
	/// <summary>
	/// Only stops tracking the effect; the effect object itself is left as it is.
	/// </summary>
	public void BallThrown(VFX effect)
	{
		m_effect.Remove(effect);
	}
	
	/// <summary>
	/// Removing every tracked effect first means this path keeps at most one live effect at a time.
	/// </summary>
	public void GenerateEffect(Vector3 position, GameObject gloveHitEffect)
	{
		for(int i = 0; i < m_effect.Count;++i)
		{
			m_effect[i].Remove();
		}
		m_effect.Clear();
		AddEffect(position, gloveHitEffect);
	}
	
}
