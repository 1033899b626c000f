/*
 * Drives a lighting animation through three registered clips. An opening clip plays when the
 * FirstRound flag is set and cross-fades into a slow in-game clip at its halfway point. An ending
 * clip starts on RunEndAnim, and all three clips stop once it nearly finishes.
 */
using UnityEngine;

public class LightControl : MonoBehaviour {
	
	public AnimationClip StartAnim;
	public AnimationClip GameAnim;
	public AnimationClip EndAnim;
	
	private bool start = false;
	private bool end = false;
	
	// Use this for initialization
	void Start () {
		
		animation.AddClip(StartAnim,"1");
		animation.AddClip(GameAnim,"2");
		animation.AddClip(EndAnim,"3");
		
		// At normalizedSpeed 0.03 one full pass of the game clip takes about 33 seconds, whatever
		// its length.
		animation["2"].normalizedSpeed = 0.03f;
		
		if(GameStatus.instance && GameStatus.instance.BallsNo_Local == 1)
		{
			animation["3"].normalizedSpeed = 4.0f;
		}
		
		// FirstRound is cleared as soon as it is read, so the opening clip plays only for the
		// round that set it.
		if(PlayerPrefs.GetInt("FirstRound", 0) == 1)
		{
			PlayerPrefs.SetInt("FirstRound", 0);
			animation.Play("1");
		}
		else
		{
			animation.Play("2");
		}
		
		start = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Once the opening clip is halfway through, cross-fade into the game clip over 2 seconds;
		// clearing start makes this happen once.
		if(start && animation["1"].normalizedTime >= 0.5f) 
		{
			start = false;
			animation.CrossFade("2", 2.0f);
		}
		
		// After RunEndAnim, stop every clip when the end clip reaches 99% of its length.
		if(end && animation["3"].normalizedTime >= 0.99f)
		{
			animation.Stop("1");
			animation.Stop("2");
			animation.Stop("3");
		}
	}
	
	public void RunEndAnim()
	{
		// Rewinding first restarts the end clip from its beginning even if it has already played.
		animation.Rewind("3");
		animation.CrossFade("3", 0.5f);
		end = true;
	}
}
