/*
 * Slides the object's local x from StartX back to its original x with a quintic ease-out. The
 * slide starts Delay × 1.1 seconds after Start.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    float org_local_x;
    float loc_x;
	public float Delay;
	bool animate=false;
	float timer=0f;
	public float StartX=-25f;
	
	void Start () 
	{
	    org_local_x = transform.localPosition.x;
	    loc_x = StartX;

        Vector3 pos_scr = transform.localPosition;
        pos_scr.x = loc_x;
        transform.localPosition = pos_scr;
		
		 Invoke("_Run",Delay*1.1f);
	}
	
	void Update () 
	{
		if(animate)
		{
			timer+=Time.deltaTime;
			timer=Mathf.Clamp01(timer);
			if(timer>=1f)
				animate=false;
		    // The curve input is timer × 7, clamped to 1, so the slide ends after about 0.14 s,
		    // while animate stays true until timer reaches 1.
		    loc_x = Mathf.Lerp(StartX,org_local_x,easing_function1(timer*7f));

            Vector3 pos_scr = transform.localPosition;
            pos_scr.x = loc_x;
            transform.localPosition = pos_scr;
		}
	}
	
	void _Run()
	{
		animate=true;
	}
	
	/// <summary>
	/// Multiplying t by d and then dividing by d cancels out, so this returns 1 - (1 - t)^5; e.g. t
	/// = 0.5 gives about 0.969.
	/// </summary>
	float easing_function1(float t){
		t=Mathf.Clamp01(t);
			float b = 0f;
			float c = 1f;
			float d = 40f;
			
			t *= d;
			
			float t1 = t / d;
			
			t = t1;
			float ts = t1 * t;
			float tc = ts * t;
			
			  return b+c*(tc*ts + -5f*ts*ts + 10f * tc + -10f * ts + 5f * t);
	}
}
