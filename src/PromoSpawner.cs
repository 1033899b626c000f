using UnityEngine;

/// <summary>
/// The promo scene's settings: openWWW says whether the end of the promo animation opens the store.
/// </summary>
public class PromoSpawner : MonoBehaviour
{
	public static PromoSpawner instance;

	public bool openWWW;

	private void Awake()
	{
		instance = this;
	}
}
