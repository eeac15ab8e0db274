using UnityEngine;

public class MenuBasePage : MonoBehaviour
{
	public static bool m_gamePaused = false;

	public Menu.eMenuStates m_state;

	protected UIPanel m_panel;

	protected TweenAlpha m_alphaTween;

	protected bool m_exiting;

	public virtual void Init()
	{
		if (this.m_state >= Menu.eMenuStates.NUM_STATES)
		{
			Debug.LogError("Wrong state ID");
			return;
		}
		GameHandler.Instance.MenuManager.RegisterPage(this);
		base.gameObject.SetActive(false);
	}

	public void OnFadeComplete()
	{
		// Only hides the page once alpha is near zero, so a completed fade-in leaves it active.
		if (this.m_panel.alpha < 0.01f)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Awake()
	{
		this.m_panel = base.GetComponent<UIPanel>();
		this.m_alphaTween = base.GetComponent<TweenAlpha>();
	}

	public virtual void Start()
	{
		// Called by name after 0.1 seconds; renaming Init would silently stop registration.
		base.Invoke("Init", 0.1f);
	}

	public virtual void Update()
	{
	}

	public virtual void OnEnter()
	{
		this.m_exiting = false;
		this.m_alphaTween.PlayForward();
	}

	public virtual void OnExit()
	{
		this.m_exiting = true;
		this.m_alphaTween.PlayReverse();
	}
}
