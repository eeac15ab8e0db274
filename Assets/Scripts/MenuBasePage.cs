/*
 * Base menu page that registers with the menu manager shortly after start, then fades its panel in
 * on enter and out on exit, hiding once transparent.
 */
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
		// States at or past NUM_STATES are rejected before registering, so the page stays active.
		if (m_state >= Menu.eMenuStates.NUM_STATES)
		{
			Debug.LogError("Wrong state ID");
			return;
		}
		GameHandler.Instance.MenuManager.RegisterPage(this);
		gameObject.SetActive(false);
	}

	public void OnFadeComplete()
	{
		// Only a fade ending near zero alpha hides the page, so a finished fade-in leaves it
		// shown.
		if (m_panel.alpha < 0.01f)
		{
			gameObject.SetActive(false);
		}
	}

	private void Awake()
	{
		m_panel = GetComponent<UIPanel>();
		m_alphaTween = GetComponent<TweenAlpha>();
	}

	public virtual void Start()
	{
		Invoke("Init", 0.1f);
	}

	public virtual void Update()
	{
	}

	public virtual void OnEnter()
	{
		m_exiting = false;
		m_alphaTween.PlayForward();
	}

	public virtual void OnExit()
	{
		m_exiting = true;
		m_alphaTween.PlayReverse();
	}
}
