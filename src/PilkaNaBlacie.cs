/*
 * Places a ball at its start spot, with the shadow object Cien following the ball's x and z while
 * keeping Cien's own starting height. RespawnBall puts the ball back and pushes it right, or hides
 * both when GameStatus reports no balls left. Move slides the ball along x at its starting height.
 */
using UnityEngine;

public class PilkaNaBlacie : MonoBehaviour {
	public GameObject Cien;
	
	float org_y;
	private Vector3 orginal_ball_position;
	
	// Use this for initialization
	void Start () 
	{
		org_y = Cien.transform.position.y;
		orginal_ball_position = transform.position;
		RespawnBall();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 p = transform.position;
		p.y = org_y;
		Cien.transform.position = p;
	}
	
	public void RespawnBall()
	{
		if(GameStatus.instance)
		{
			// On the last ball, the ball takes GameStatus's LastBallTexture.
			if( GameStatus.instance.BallsNo_Local == 1) renderer.material.SetTexture("_MainTex", GameStatus.instance.LastBallTexture);
			if (GameStatus.instance.BallsNo_Local > 0) 
			{
				gameObject.SetActiveRecursively(true);
				Cien.SetActiveRecursively(true);
				transform.position = orginal_ball_position;
				rigidbody.AddForce(Vector3.right * 230);
			} else 
			{
				gameObject.SetActiveRecursively(false);
				Cien.SetActiveRecursively(false);	
			}
		} else 
		{
			gameObject.SetActiveRecursively(true);
			Cien.SetActiveRecursively(true);
			transform.position = orginal_ball_position;
			rigidbody.AddForce(Vector3.right * 230);
		}
	}

	public void Move(Vector2 p)
	{
		Vector3 pos = transform.position;
		pos.x = p.x;
		pos.y = orginal_ball_position.y;	
		transform.position = pos;
	}
}
