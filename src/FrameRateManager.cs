/*
 * Counts frames, and once more than half a second of real time has passed, divides the count by
 * the elapsed time. It shows the result on an attached TextMesh if there is one.
 */
using UnityEngine;

[AddComponentMenu("Util/FrameRateManager")]
public class FrameRateManager : MonoBehaviour
{	
	private double updateInterval = 0.5;
	
	private float lastInterval;
	private float frames;
	private float fps;

	private double oldTime;
	private double deltaTime;
	private double curTime;
	
	TextMesh labelText;
	
	public bool Block = true;

	void Start()
	{
		deltaTime = 1.0/30.0;
		labelText = GetComponent(typeof(TextMesh)) as TextMesh;
	}
	
	void Update()
	{
		++frames;
		
		float timenow = Time.realtimeSinceStartup;
		
		if (timenow > lastInterval + updateInterval )
		{
			// For example, 31 frames over 0.52 s gives about 59.6, which displays as "60 fps".
			fps = frames / (timenow-lastInterval);
			if (labelText)
				labelText.text = string.Format("{0:00} fps", fps);
				
			frames = 0;
			lastInterval = timenow;
		}
	}
}
