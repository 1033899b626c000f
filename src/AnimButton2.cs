/*
 * Drives a button press in real time as a scale dip: normalized time 0 to 1 maps to a scale of 1,
 * down to 0.8 at the midpoint and back to 1. pressButton starts the dip. releaseButton swaps T1
 * and T2 and resumes from the midpoint. When the release finishes it broadcasts TakeButtonAction
 * to client.
 */
using UnityEngine;
public class AnimButton2 : MonoBehaviour {	
	public Texture T1;
	public Texture T2;
	public GameObject client;
	public float maxTime = 0.2f;
	public bool soundOnRelease;
	public bool soundOnPress = true;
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
		// Half of maxTime puts the release at the bottom of the sine, so it only rises from there.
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
			client.BroadcastMessage("TakeButtonAction", SendMessageOptions.DontRequireReceiver);
		}
		SetScale(t);
	}
	
	/// <summary>
	/// For example, t 0.25 gives sin(π/4) ≈ 0.707, so the scale is oScale times about 0.859.
	/// </summary>
	void SetScale(float t) {
		t = Mathf.Clamp01(t);
		float f = Mathf.Sin(t * Mathf.PI);
		transform.localScale = oScale * (1 - 0.2f * f);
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
