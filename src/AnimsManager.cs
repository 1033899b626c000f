/*
 * Plays the click-out sound and Kontrolki's hide animation, or opens a market search page when
 * PromoSpawner allows it.
 */
using UnityEngine;

public class AnimsManager : MonoBehaviour 
{
	public GameObject Kontrolki;
	
	public void Anim1End()
	{
		Sounds.instance.click_out.Play();
		Kontrolki.animation.Play("hide");
	}
	
	public void Anim2End()
	{
		if (PromoSpawner.instance.openWWW)
		{
			IDTools.OpenWWW("market://search?q=pname:pl.lorlarix.CanKnockdown2");
		}	
	}
}
