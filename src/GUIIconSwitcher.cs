using UnityEngine;

public class GUIIconSwitcher : MonoBehaviour
{
	public Vector2[]	IconsStartUV;	// one per icon
	FastGUITextureC		GUI;
	public int			IconID;
	int					selected_id;
	
	// Use this for initialization
	void Start ()
	{
		GUI = (FastGUITextureC)GetComponent(typeof(FastGUITextureC));
		// -1 never matches a valid IconID, so the first Update applies the icon.
		selected_id = -1;	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (selected_id != IconID)	// only if changed
		{
			if (GUI)
			if (IconID >= 0 && IconID < IconsStartUV.Length)
			{
				GUI.SetStartUV( IconsStartUV[IconID] );
				selected_id = IconID;
			}
		}
	}
}
