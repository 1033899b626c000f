/*
 * Boot object: it resets global settings, clears a few per-session PlayerPrefs flags, and starts
 * LoadMenu. LoadMenu runs a one-time save merge, raises EventGameLaunched and loads scene index 1,
 * then destroys this object. DontDestroyOnLoad keeps it alive through that load so the coroutine
 * can finish.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Loader : MonoBehaviour {
    public static Action EventGameLaunched;
	float timeScale = 1;

    void Start(){

        // Time.timeScale persists across scene loads, so it is reset here; the waits in LoadMenu
        // run on scaled time.
        Time.timeScale = 1;
		DontDestroyOnLoad(gameObject);

		EtceteraWrapper.RegisterToUrbanAirShip();
		
		if(SystemInfo.processorCount < 2)
		{
			Application.targetFrameRate = 40;
		}
		else
		{
			Application.targetFrameRate = 60;
		}
		PlayerPrefs.SetInt("BannerDisplayed", 0);
		PlayerPrefs.SetInt("Logging", 0);
		PlayerPrefs.SetString("SelectedBoard", string.Empty);
        StartCoroutine(LoadMenu());
	}

	/// <summary>
	/// Runs only while ConvertSave is 0, then sets it to 1. For each high score it keeps the larger
	/// of the SecurePrefs and PlayerPrefs values in PlayerPrefs; e.g. 120 and 90 gives 120.
	/// </summary>
	private void GCLogin() {
		if(PlayerPrefs.GetInt("ConvertSave",0)==0)
		{
			
			//HiScore1
			int oldHighscore=SecurePrefs.GetInt("HighScore1",0);
			int newHighscore=PlayerPrefs.GetInt("HighScore1",0);
			if(newHighscore>oldHighscore)
			{
				PlayerPrefs.SetInt("HighScore1",newHighscore);
			}
			else
			{
				PlayerPrefs.SetInt("HighScore1",oldHighscore);
			}
			
			//HiScore2
			int oldHighscore2=SecurePrefs.GetInt("HighScore2",0);
			int newHighscore2=PlayerPrefs.GetInt("HighScore2",0);
			if(newHighscore2>oldHighscore2)
			{
				PlayerPrefs.SetInt("HighScore2",newHighscore2);
			}
			else
			{
				PlayerPrefs.SetInt("HighScore2",oldHighscore2);
			}
			
			print("oHS1 = "+oldHighscore+" nHS1="+newHighscore+ " oHS2="+oldHighscore2+ " nHS2="+newHighscore2);
			
			PlayerPrefs.SetInt("ConvertSave",1);
		}
	}

    private IEnumerator LoadMenu() {
		yield return new WaitForSeconds(0.8f);
		GCLogin();
		yield return new WaitForSeconds(1.2f);
        if (EventGameLaunched != null)
            EventGameLaunched.Invoke();
        yield return new WaitForSeconds(0.5f);

        PlayerPrefs.SetInt("Banners",1);
        yield return Application.LoadLevelAsync(1);
        Destroy(gameObject);
	}
}
