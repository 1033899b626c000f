/*
 * Base for show/hide components, with end-of-show and end-of-hide callbacks and a hide-on-awake
 * flag. The defaults report always visible and active, ignore Visible assignments, and Reset only
 * prints a message.
 */
using UnityEngine;

public class DialogInOut : MonoBehaviour
{
	public System.Action _EvEndShowing;
	public System.Action _EvEndHiding;

	public bool _HideOnAwake = true;

	public virtual bool Visible { get { return true; } set {} }
	public virtual bool IsActive { get { return true; } }
	public virtual bool HideOnAwake { get { return _HideOnAwake; } }

	public virtual void Reset()
	{
		print("Metoda niezdefiniowana");
	}
}
