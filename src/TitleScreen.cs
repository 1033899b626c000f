/*
 * Attract loop for the title scene. Every 2 seconds of scaled time, Respawn moves the camera to a
 * random spot near its start and replaces the can set; 0.1 s later Fire throws the ball. Update
 * drifts the camera and keeps it aimed at Lookat. Start slows time to 0.2 and resets GameStatus.
 * After a purchase request, Update loads the Menu scene once ReloadLevel reads 1.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour
{
	public GameObject Puszki;
	public GameObject Ball;
	public GameObject Lookat;

    Vector3 ball_start;

    Vector3 camera_start;
    Vector3 camera_dir;

    GameObject puszki_na_scenie;

    float delay;
    
    public static bool purchase_requested;
	
	void Start ()
	{
       purchase_requested = false;
       Time.timeScale = 0.2f;
       ball_start = Ball.transform.position;

       camera_start = Camera.main.transform.position;
       InvokeRepeating("Respawn",0, 2);
       GameStatus.BallsNo = 5;
	   GameStatus.Points = 0;
	   GameStatus.Level = 0;
       GameStatus.Bonus = 1;
	}

    void Update()
    {
       if(Time.deltaTime>0)
		{
            // Multiplying camera_dir by 1 / v scales it to length deltaTime, so the camera drifts
            // at one unit per scaled second whatever the length of camera_dir. A zero direction
            // leaves move at zero.
            float v = camera_dir.magnitude / Time.deltaTime;
           
           Vector3 move = camera_dir;
           
           if(v != 0){
               move *= 1 / v;
           }
           
           Camera.main.transform.Translate(move);
           Camera.main.transform.LookAt(Lookat.transform.position);
       }
       
       if (purchase_requested == true)
       {
            if (PlayerPrefs.GetInt("ReloadLevel", 0) == 1)
            {
               PlayerPrefs.SetInt("ReloadLevel", 0);
               Application.LoadLevel("Menu");
            }
       }
    }
	
    void Respawn()
    {
       Camera.main.transform.position = camera_start + new Vector3(Random.Range(-5f, 5f), Random.Range(-0.5f, 2.5f), 0);
       Camera.main.transform.LookAt(Lookat.transform.position);
       camera_dir = Random.onUnitSphere * 0.008f;
       // Zeroing z limits the drift to the camera's local x and y, since Translate moves in the
       // camera's own space.
       camera_dir.z = 0;

       if(puszki_na_scenie) Destroy(puszki_na_scenie);
       Ball.transform.position = ball_start + Random.insideUnitSphere * 1.5f;
       Ball.rigidbody.velocity = Vector3.zero;
       puszki_na_scenie = (GameObject)GameObject.Instantiate(Puszki);
       
       Invoke("Fire",0.1f);
    }
    
    void Fire()
    {
       Ball.transform.position = ball_start + Random.insideUnitSphere * 1.5f;
       Ball.rigidbody.velocity = Vector3.zero;
       Ball.rigidbody.AddForce(Random.Range(-200f, 200f), Random.Range(-200f, 200f), Random.Range(15000f, 35000f));
    }        
}
