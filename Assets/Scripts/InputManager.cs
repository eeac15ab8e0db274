using UnityEngine;

public class InputManager
{
	public static Vector2 MousePos()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// True while the pointer is held down.
	/// </summary>
	public static bool Tap()
	{
		return Input.GetMouseButton(0);
	}
}
