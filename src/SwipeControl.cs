using UnityEngine;

/// <summary>
/// The table's throw input. A press on the ball picks it up and it follows the pointer sideways;
/// the swipe of the release throws it, forward and up by the swipe's height and sideways by its
/// width, using up one ball. Once the thrown ball has fallen off or had its time, the next is
/// brought, at rest. Nothing is taken while GameStatus blocks the game or time is stopped.
/// </summary>
public class SwipeControl : MonoBehaviour
{
	public static SwipeControl instance;

	public Camera _Camera;

	public PilkaNaBlacie _Ball;

	public TutorialArrow _TutorialArrow;

	/// <summary>
	/// Force per pixel of swipe: sideways, up and forward.
	/// </summary>
	public Vector3 _ForcePerPixel = new Vector3(20f, 8f, 60f);

	public float _MaxForce = 30000f;

	/// <summary>
	/// A swipe shorter than this many pixels upwards puts the ball back instead of throwing it.
	/// </summary>
	public float _MinSwipe = 30f;

	/// <summary>
	/// The thrown ball is gone once below this height, or this many seconds after the throw.
	/// </summary>
	public float _LostHeight = -15f;

	public float _BallTime = 4f;

	private bool m_bTutorialOn = true;

	private bool m_bHolding = false;

	private bool m_bThrown = false;

	private Vector3 m_vPressPos;

	private float m_fThrowTime;

	/// <summary>
	/// The tutorial arrow shows until the first ball ever hits a can.
	/// </summary>
	public bool TutorialOn
	{
		get
		{
			return m_bTutorialOn;
		}
		set
		{
			if (m_bTutorialOn && !value)
			{
				PlayerPrefs.SetInt("TutorialDone", 1);
				if (_TutorialArrow != null)
				{
					_TutorialArrow.KillMe();
				}
			}
			m_bTutorialOn = value;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		if (PlayerPrefs.GetInt("TutorialDone", 0) == 1)
		{
			TutorialOn = false;
			if (_TutorialArrow != null)
			{
				Destroy(_TutorialArrow.gameObject);
			}
		}
	}

	private void Update()
	{
		GameStatus coStatus = GameStatus.instance;
		if (coStatus == null || coStatus.block || Time.timeScale == 0)
		{
			m_bHolding = false;
			return;
		}

		if (m_bThrown)
		{
			if (_Ball.transform.position.y < _LostHeight || Time.time > m_fThrowTime + _BallTime)
			{
				m_bThrown = false;
				_Ball.rigidbody.velocity = Vector3.zero;
				_Ball.RespawnBall();
			}
			return;
		}

		if (!_Ball.gameObject.activeInHierarchy)
		{
			return;
		}

		RaycastHit hit;
		if (Input.GetMouseButtonDown(0) && _Ball.collider.Raycast(_Camera.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
		{
			m_bHolding = true;
			m_vPressPos = Input.mousePosition;
		}

		if (!m_bHolding)
		{
			return;
		}

		Vector3 vPointer = Input.mousePosition;
		vPointer.z = Vector3.Dot(_Ball.transform.position - _Camera.transform.position, _Camera.transform.forward);
		_Ball.Move(_Camera.ScreenToWorldPoint(vPointer));

		if (Input.GetMouseButtonUp(0))
		{
			m_bHolding = false;
			Vector3 vSwipe = Input.mousePosition - m_vPressPos;
			if (vSwipe.y >= _MinSwipe)
			{
				Throw(vSwipe);
			}
		}
	}

	private void Throw(Vector3 vSwipe)
	{
		Vector3 vForce = new Vector3(vSwipe.x * _ForcePerPixel.x, vSwipe.y * _ForcePerPixel.y, vSwipe.y * _ForcePerPixel.z);
		if (vForce.magnitude > _MaxForce)
		{
			vForce = vForce.normalized * _MaxForce;
		}
		_Ball.rigidbody.velocity = Vector3.zero;
		_Ball.rigidbody.AddForce(vForce);

		GameStatus.instance.BallsNo_Local--;
		GameStatus.instance.balls_used++;
		GameStatus.instance.BallThrow();

		m_bThrown = true;
		m_fThrowTime = Time.time;
	}
}
