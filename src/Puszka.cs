/*
 * A can that registers with GameStatus, gets a random mass between 6 and 7.5, and moves sideways
 * each frame by TasmaDir. Its speed is capped at 25. A ball hit spawns fx, and then boom blocks
 * another effect for 30 frames.
 */
using UnityEngine;

public class Puszka : MonoBehaviour {
	public GameObject fx;
	private int boom;
	
	public float TasmaDir;

	// Use this for initialization
	void Start () 
	{
		GameStatus.instance.RegisterPuszka(gameObject);
		rigidbody.mass = Random.Range(6f,7.5f);
		rigidbody.angularDrag = 0;
		rigidbody.maxAngularVelocity = 7;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(TasmaDir > 0f || TasmaDir < 0f)
			transform.Translate(Vector3.right * (TasmaDir));
		
		if(boom > 0)
		{
			boom--;	
		}
		
		if(rigidbody.velocity.magnitude > 25)
			rigidbody.velocity = rigidbody.velocity.normalized * 25;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Any ball hit turns the tutorial off, even while the cooldown is running.
		if (collision.gameObject.tag == "ball") SwipeControl.instance.TutorialOn = false;
		if(boom <= 0 && collision.gameObject.tag == "ball")
		{
			Bum();
		}
	}
	
	public void Bum()
	{
		if (fx != null)
		{
			Instantiate(fx, transform.position, Quaternion.identity);
		}
		boom = 30;
	}
}
