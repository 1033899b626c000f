/*
 * Grows a tutorial arrow from its origin out to the head's authored position. The head moves 5%
 * further along the path each frame, so it arrives after 20 frames. The line's tip alpha grows
 * with its length, up to 25 units. KillMe fades the arrow and destroys it.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour {
	
	public GameObject ArrowHead;
	public LineRenderer Line;
	
	float fade_dir;
	float fade = 1;
	
	Vector3 Target;
	
	float target_timer;
	
	void Start()
	{
		Target = ArrowHead.transform.localPosition;
		ArrowHead.transform.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ArrowHead.transform.localPosition = Vector3.Lerp(Vector3.zero, Target * 1.0f, target_timer);
		target_timer += 0.05f;
		
		Line.SetPosition(1, ArrowHead.transform.localPosition);
		
		float len = ArrowHead.transform.localPosition.magnitude;
		len = Mathf.Clamp(len, 0f,25f) / 25f;
		Color c1 = Color.white;
		Color c2 = Color.white;
		c1.a = 0f * fade;
		c2.a = len * fade;
		Line.SetColors(c1, c2);
		fade += fade_dir;
		fade = Mathf.Clamp01(fade);
	}
	
	public void KillMe()
	{
		fade_dir = -0.05f;
		Destroy(gameObject, 1f * Time.timeScale);
	}
}
