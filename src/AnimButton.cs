/*
 * Scales a button down and back up, timed with real time so Time.timeScale has no effect.
 * pressButton starts phase 1, which shrinks it toward half size. releaseButton swaps T1 and T2 and
 * then starts phase 2 or queues it. Phase 2 grows the button back, plays the optional sound and
 * broadcasts TakeButtonAction to client.
 */
using UnityEngine;
public class AnimButton : MonoBehaviour {	
	public Texture T1;
	public Texture T2;
	public float maxTime = 0.2f;
	public GameObject client;
	public bool soundOnRelease;
	public bool soundOnPress = true;
	/// <summary>
	/// 0 is idle, 1 is press and 2 is release. nextAnimation is what phase 1 hands over to once it
	/// passes halfway.
	/// </summary>
	int animation = 0;
	int nextAnimation = 0;
	float localTime = 0f;
	float lastTime = 0f;
	Vector3 oScale;
	
	void Awake() {
		oScale = transform.localScale;
	}
	
	void Update() {
		switch (animation) {
		case 1:
			pressButtonAnim();
			break;
		case 2:
			releaseButtonAnim();
			break;
		}
	}
	
	float getNormalizedTime() {
		localTime = localTime + Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		float t = localTime / maxTime;
		return t;
	}
	
	void pressButton() {
		animation = 1;
		localTime = 0;
		lastTime = Time.realtimeSinceStartup;
		if (soundOnPress)
			Sounds.instance.click_in.Play();
	}
	
	void releaseButton() {
		xchgTextures();
		if (animation == 1) {
			nextAnimation = 2;
		} else {
			animation = 2;
		}
		// Release resumes at normalized time 0.5, the smallest scale. If a press is still running,
		// the next tick sees t above 0.5 and switches straight to phase 2, which cuts the press
		// short.
		localTime = maxTime / 2;
		lastTime = Time.realtimeSinceStartup;
	}
	
	void pressButtonAnim() {
		float t = getNormalizedTime();
		if (t > 0.5f) animation = nextAnimation;
		SetScale(t);
	}
	
	void releaseButtonAnim() {
		float t = getNormalizedTime();
		if (t > 1f) {
			animation = 0;
			nextAnimation = 0;
			
			if (soundOnRelease)
				Sounds.instance.click_in.Play();
				
			if (client)
				client.BroadcastMessage("TakeButtonAction", SendMessageOptions.DontRequireReceiver);
		}
		SetScale(t);
	}
	
	/// <summary>
	/// Below the midpoint the scale is oScale times 1-t, above it oScale times t. So t 0.25 gives
	/// 0.75, t 0.5 gives the minimum 0.5, and t 0.8 gives 0.8.
	/// </summary>
	void SetScale(float t) {	
		t = Mathf.Clamp01(t);
		if (t <= 0.5f) {
			transform.localScale = oScale*(0.5f+(0.5f-t));
		} else {
			transform.localScale = oScale*t;
		}
	}
	
	void xchgTextures() {
		Texture tmp = T1;
		T1 = T2;
		T2 = tmp;
		if (T1)
			renderer.material.SetTexture("_MainTex",T1);
	}
	void SetOriginalScale() {
		transform.localScale = oScale;
	}
}
