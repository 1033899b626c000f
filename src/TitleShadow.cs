/*
 * Keeps a shadow copy on the plane y = 5.02 under this object and shifts it along x by up to 10
 * units as the object drops; e.g. y = -9.98 gives f = 0.5 and an offset of 5.
 */
using UnityEngine;

public class TitleShadow : MonoBehaviour
{
    public GameObject shadow;
    
    GameObject shad;
    Vector3 shadow_orginal;
	
	void Awake ()
	{
       shad = (GameObject)GameObject.Instantiate(shadow);
       shadow_orginal = shad.transform.localScale;
       shad.transform.parent = transform.parent.transform;
	}

    void Update()
    {
       Vector3 pos = transform.position;
       float f = Mathf.Clamp(5.02f - pos.y, 0, 30) / 30;
       pos.y = 5.02f;
       pos.x += f * 10;
       shad.transform.position = pos;
    }
}
