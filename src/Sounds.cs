/*
 * Exposes its three assigned audio sources through a static instance set in Awake.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
	public static Sounds instance;
	
	public AudioSource click_in;
	public AudioSource click_out;
	public AudioSource wall_wood_hit;

	void Awake()
	{
		instance = this;	
	}
}
