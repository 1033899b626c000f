/*
 * Creates a copy of the shadow prefab and each frame places it on the plane z = 9.8. The copy is
 * shifted right and enlarged as the object's z drops below 6.9, nudged against the light's
 * movement from its start position, and turned to match the object's up direction.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	
	public GameObject shadow;
	public GameObject LightPos;
	
	GameObject shad;
	Vector3 shadow_orginal;
	Vector3 light_orginal;
	
	// Use this for initialization
	void Awake () 
	{
		shad = (GameObject)Instantiate(shadow);
		shadow_orginal = shad.transform.localScale;
		if(GameStatus.instance != null)
		{
			LightPos = GameStatus.instance.LightMain.gameObject;
		}
		
		if(LightPos != null)
		{
			light_orginal = LightPos.transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (shad)
		{
		Vector3 new_p = transform.position;
		// dist_pct is 0 at z 6.9 or above and 1 at z -23.1 or below. For example, z = -8.1 gives
		// 15 / 30 = 0.5, which shifts x by 5 and scales the copy by 1.15.
		float dist_pct = Mathf.Clamp((6.9f - new_p.z),0f,30f) / 30f;
		new_p.x = new_p.x + dist_pct * 10;
		new_p.z = 9.8f;
		
		if(LightPos != null)
		{
			Vector3 d = light_orginal - LightPos.transform.position;
			d.z = 0;
		
			new_p = new_p + d * 0.05f;
		}
	
		shad.transform.position = new_p;
		
		// Once y is below -14, the copy is destroyed, and the if (shad) check skips later frames.
		if (shad.transform.position.y < -14) Destroy(shad);
		
		Vector3 point1 = transform.position;
		Vector3 point2 = transform.position + transform.up * 1.0f;
		shad.transform.localScale = Vector3.Lerp(shadow_orginal, shadow_orginal * 1.3f, dist_pct);

		point1.z = 0.0f;
		point2.z = 0.0f;
		Debug.DrawLine(point1, point2);
		Vector3 diff = (point2 - point1).normalized;
		float angle = Mathf.Atan2(diff.y,diff.x) * Mathf.Rad2Deg - 90;
		shad.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
	}
}
