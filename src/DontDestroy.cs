/*
 * Keeps its object alive across scene loads, and after a pause restarts the attached audio only if
 * it was playing when paused.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	bool resume_audio;
	
	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(this);	
		resume_audio = false;
	}
	
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if (audio && audio.isPlaying)
				resume_audio = true;
				
		} else
		if (audio && resume_audio)
		{
			audio.Play();
			resume_audio = false;
		}
	}



}
