/*
 * Slides a strip once from start to stop along _AnimWlot, after an optional delay, using unscaled
 * frame time. The static freeze flag pauses every strip at once.
 */
using UnityEngine;

public class BlackStrip : MonoBehaviour {
	public Vector3 start;
	public Vector3 stop;
	public Vector3 start_adnroid;
	public Vector3 stop_adnroid;
	public float _TimeEnter = 0.5f;
	public float delay = 0.0f;
	public static bool freeze = false;
	public AnimationCurve _AnimWlot;
	
	Transform m_COTransform;
	
	float m_fTimer;


	// Use this for initialization
	void Start () {
		
		start = start_adnroid;
		stop = stop_adnroid;
		m_COTransform = transform;
		m_COTransform.localPosition = start;
		
	}
	
	// Update is called once per frame
	void Update () {

		
		if(freeze)
			return;
		
		if (delay <= 0) 
		{
			m_fTimer += GameInput.DeltaTimeNoScale;
			
			if(m_fTimer >= _TimeEnter)
			{
				// Clamping makes the last frame evaluate the curve at exactly 1 before the
				// component disables itself. For example, _TimeEnter 0.5 and timer 0.25 evaluate
				// it at 0.5.
				m_fTimer = _TimeEnter;
				enabled = false;
			}
			
			
			m_COTransform.localPosition = Vector3.Lerp(start,stop,_AnimWlot.Evaluate(m_fTimer / _TimeEnter));
			
		} else {
			delay -= GameInput.DeltaTimeNoScale;
		}
	}
}
