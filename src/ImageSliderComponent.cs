using UnityEngine;

/// <summary>
/// A strip of images, _ImageWidth apart along local x, dragged sideways by the pointer. When let
/// go it settles on the nearest image; it runs on unscaled time, as the dialogs holding it stop the
/// game's time.
/// </summary>
public class ImageSliderComponent : MonoBehaviour
{
	public Transform _Strip;

	public int _NumImages = 3;

	public float _ImageWidth = 10f;

	public float _SettleSpeed = 40f;

	/// <summary>
	/// A drag starts only while enabled.
	/// </summary>
	public bool Enable;

	private bool m_bDragging;

	private Vector3 m_vStartPos;

	private float m_fStartX;

	private float m_fTargetX;

	private int CurrentImage
	{
		get
		{
			return Mathf.Clamp(Mathf.RoundToInt(-_Strip.localPosition.x / _ImageWidth), 0, _NumImages - 1);
		}
	}

	public void EvStartDrag(Vector3 vPos)
	{
		if (!Enable)
		{
			return;
		}
		m_bDragging = true;
		m_vStartPos = vPos;
		m_fStartX = _Strip.localPosition.x;
	}

	/// <summary>
	/// The strip follows the pointer's move, measured in the world at the strip's depth, within the
	/// first and the last image.
	/// </summary>
	public void Drag(Vector3 vPos, Camera coCamera)
	{
		if (!m_bDragging)
		{
			return;
		}
		float fDepth = Vector3.Dot(_Strip.position - coCamera.transform.position, coCamera.transform.forward);
		vPos.z = fDepth;
		m_vStartPos.z = fDepth;
		float fMove = coCamera.ScreenToWorldPoint(vPos).x - coCamera.ScreenToWorldPoint(m_vStartPos).x;
		SetX(Mathf.Clamp(m_fStartX + fMove, -(_NumImages - 1) * _ImageWidth, 0f));
	}

	public void EvEndDrag(Vector3 vPos)
	{
		if (!m_bDragging)
		{
			return;
		}
		m_bDragging = false;
		m_fTargetX = -CurrentImage * _ImageWidth;
	}

	private void Update()
	{
		if (!m_bDragging)
		{
			SetX(Mathf.MoveTowards(_Strip.localPosition.x, m_fTargetX, _SettleSpeed * GameInput.DeltaTimeNoScale));
		}
	}

	private void SetX(float fX)
	{
		Vector3 vPos = _Strip.localPosition;
		vPos.x = fX;
		_Strip.localPosition = vPos;
	}
}
