/*
 * Plays this object's show animation 3.5 seconds after Start.
 */
using UnityEngine;

public class Kontrolki : MonoBehaviour
{
	Vector3 target;
	bool anim;
	
	// Use this for initialization
	void Start ()
    {
		Invoke ("StartAnim",3.5f);	
	}
	
	void StartAnim ()
    {
		animation.Play("show");
	}
}
