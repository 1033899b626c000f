/*
 * The ball's version of Shadow. A hidden copy of the shadow prefab is shown in Update at z = 9.9,
 * shifted right by up to 3 and scaled up to 1.3 times as z drops below 6.9. It is destroyed once
 * the ball falls below y = -9.
 */
using UnityEngine;

public class ShadowBall : MonoBehaviour {
	
	public GameObject shadow;
	
	GameObject shad;
	Vector3 shadow_orginal;
	
	// Use this for initialization
	void Awake () 
	{
		shad = (GameObject)Instantiate(shadow);
		shadow_orginal = shad.transform.localScale;
		shad.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (shad)
		{
		Vector3 new_p = transform.position;
		
		if (new_p.y < -9) Destroy(shad);
		
		float dist_pct = Mathf.Clamp((6.9f - new_p.z),0f,30f) / 30f;
		if(dist_pct > 40) shad.renderer.enabled = false;
		else shad.renderer.enabled = true;
		new_p.x = new_p.x + dist_pct * 3;
		new_p.z = 9.9f;
	
		shad.transform.position = new_p;
		shad.transform.localScale = Vector3.Lerp(shadow_orginal, shadow_orginal * 1.3f, dist_pct);
		}
	}
}
