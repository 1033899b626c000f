using UnityEngine;

/// <summary>
/// The scene's input router. Each frame it measures the real time of the frame and, while active,
/// hands the pointer's press, moves and release and the back key to DialogManager.
/// </summary>
public class GameInput : MonoBehaviour
{
	/// <summary>
	/// The real time of the last frame, so dialog animations run while Time.timeScale is 0.
	/// </summary>
	public static float DeltaTimeNoScale;

	/// <summary>
	/// Off while a link opens, so no further press is handled.
	/// </summary>
	public static bool IsActive = true;

	/// <summary>
	/// A release within this many pixels of its press counts as a click.
	/// </summary>
	public float _ClickDistance = 20f;

	private float m_fLastTime;

	private Vector3 m_vPressPos;

	/// <summary>
	/// The screen position of pointer nID; the mouse is pointer 0.
	/// </summary>
	public static Vector3 GetPosition(int nID)
	{
		return Input.mousePosition;
	}

	private void Awake()
	{
		IsActive = true;
		DeltaTimeNoScale = 0f;
		m_fLastTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		DeltaTimeNoScale = Time.realtimeSinceStartup - m_fLastTime;
		m_fLastTime = Time.realtimeSinceStartup;

		DialogManager coManager = TSingleton<DialogManager>.singleton;
		if (!IsActive || coManager == null)
		{
			return;
		}

		Vector3 vPos = GetPosition(0);
		if (Input.GetMouseButtonDown(0))
		{
			m_vPressPos = vPos;
			coManager.EvMouseButtonDown(0, vPos);
		}
		else if (Input.GetMouseButton(0))
		{
			coManager.EvMouseButton(0, vPos);
		}

		if (Input.GetMouseButtonUp(0))
		{
			coManager.EvMouseButtonUp(0, vPos, (vPos - m_vPressPos).magnitude <= _ClickDistance);
		}

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			coManager.EvKeyBackPressed();
		}
	}
}
