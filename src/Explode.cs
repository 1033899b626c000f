using UnityEngine;
using System.Collections;

/// <summary>
/// Bomb that pushes nearby rigidbodies away when a ball hits it, then hides itself off screen and
/// plays its effect once.
/// </summary>
public class Explode : MonoBehaviour {
	public GameObject fx;
	
	bool boom;
	Vector3 s;
	
	GameObject light;
	GameObject fx_obj;
	
	// Use this for initialization
	void Start ()
	{
		// The effect is created up front and kept inactive so the hit only has to move and enable
		// it; only its light stays active, dimmed to 0.1.
		fx_obj = (GameObject)Instantiate(fx, transform.position, Quaternion.identity);
		Light l = fx_obj.GetComponentInChildren<Light>();
		light = l.gameObject;
		fx_obj.SetActiveRecursively(false);
		light.SetActiveRecursively(true);
		l.intensity = 0.1f;
	}
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// The boom flag makes a bomb go off once; it is set before the coroutine's yield, so a
		// second hit in the same frame does not start another run.
		if (!boom && collision.gameObject.tag == "ball")
		{
			StartCoroutine(Bum());
		}
	}
	
	[ContextMenu("Bum")]
	IEnumerator Bum()
	{
		boom = true;
		
		// Every rigidbody within radius 5 gets the push, except this bomb itself.
		Collider[] colliders = Physics.OverlapSphere (transform.position, 5);
		for (int i = 0; i != colliders.Length; i++)
		{
		    Collider hit = colliders[i];
		    if (hit.rigidbody && hit.transform != transform)
		    {
				hit.rigidbody.AddExplosionForce (4000, transform.position, 6, 1);
			}
		}
		
		// Waiting one frame lets the forces apply before the bomb is moved away.
		yield return new WaitForEndOfFrame();
		
		fx_obj.transform.position = transform.position;
		
		fx_obj.SetActiveRecursively(true);
		
		GameStatus.AchievementsBombHitNo++;
		
		// The bomb is parked far out of view rather than destroyed, so the effect and light it
		// spawned keep running.
		transform.position = new Vector3(20,-10, 0);
		
		light.animation.Play();
	}
	
	
}
