/*
 * Moves an object between start and end with a quintic ease-out, and can pop its scale up from
 * zero. Open and Close set a per-frame step, dir, that Update adds to timer after an optional
 * frame-counted delay. EventEndShowing fires when timer reaches 1 and EventEndHiding when it
 * reaches 0. Icon buttons start transparent and are shifted by downMove while the iAds preference
 * is 1 or the banner events report a banner.
 */
using UnityEngine;
using System;
public class ButtonsWlot : MonoBehaviour
{
    public bool showAtStart = true;
    private float org_local_x;
    private float loc_x;
    public float Delay;
    private bool animate = false;
    private bool delay = false;
    private float timer;
    private float delay_timer;
    private float dir;
	
	public Vector3 start;
	public Vector3 end;
	/// <summary>
	/// pos is the unshifted position; the downMove offset is added only when the transform is
	/// written.
	/// </summary>
	public Vector3 pos;
    public Vector3 oScale;
	
	public Vector3 downMove;

    public bool specialObject;
    public bool iconButton;

    public GameObject obj1;
    public GameObject obj2;
	
	float startTime;
	bool startGrow;
    public bool disableClose = false;
	public event Action EventEndShowing;
	public event Action EventEndHiding;

    private Transform m_COTransform;

    void Awake()
    {

        if (iconButton)
        {
            SetInisible();
        }
		
		m_COTransform = transform;
		oScale = m_COTransform.localScale;
		
		if(showAtStart)
			pos = start;
		else 
			pos = end;

		if (iconButton && PlayerPrefs.GetInt("iAds", 0) == 1)
        {
			m_COTransform.localPosition = pos + downMove;
		}
		else
        {
			m_COTransform.localPosition = pos;
		}
        if (iconButton)
        {
            ReklamyManaga.EventBannerActive += new System.Action(EvBannerActive);
            ReklamyManaga.EventBannerNotActive += new System.Action(EvBannerNotActive);
        }
	}

    void OnDestroy()
    {
        if (iconButton)
        {
            // A new delegate for the same instance method removes the one added in Awake, because
            // delegates compare by target and method.
            ReklamyManaga.EventBannerActive -= new System.Action(EvBannerActive);
            ReklamyManaga.EventBannerNotActive -= new System.Action(EvBannerNotActive);
        }
    }

    /// <summary>
    /// Both helpers change only the alpha of the material's _Color and keep its RGB.
    /// </summary>
    public void SetInisible()
    {
        Color diColor;
        diColor = renderer.material.GetColor("_Color");
        diColor.a = 0;
        renderer.material.SetColor("_Color", diColor);
    }
    public void SetVisible()
    {
        Color diColor;
        diColor = renderer.material.GetColor("_Color");
        diColor.a = 1;
        renderer.material.SetColor("_Color", diColor);
    }
	
	public void StartGrow()
	{
		startTime = Time.realtimeSinceStartup;
		startGrow = true;
		m_COTransform.localScale = Vector3.zero;
	}
	
    void Update()
    {
        if (delay)
        {
            // The delay counts frames, not seconds, so Delay 0.5 holds for 50 frames. Nothing else
            // in Update runs meanwhile, including the grow.
            delay_timer -= 0.01f;
            if (delay_timer <= 0)
            {
                delay = false;
            }
            return;
        }
		
        if (animate)
        {
            timer += dir;
            timer = Mathf.Clamp01(timer);
			
            // The eased value saturates once timer*7 reaches 1. With dir 0.005 the object arrives
            // at end after about 29 frames, but the end-of-showing event waits until timer is 1,
            // 200 frames after opening from 0.
            pos = Vector3.Lerp(start, end, easing_function1(timer * 7));

            if (specialObject)
            {
                // A closing object within 0.01 of start snaps there and turns obj1 and obj2 off.
                if ((start - pos).magnitude < 0.01f)
                {
                    pos = start;
                    obj1.SetActiveRecursively(false);
                    obj2.SetActiveRecursively(false);
                }
            }

            if (dir > 0)
            {
                if (timer >= 1)
                {
                    animate = false;
                    pos = end;
					if(EventEndShowing != null)
					{
						EventEndShowing();
					}
                }
            }
            if (dir < 0)
            {
                if (timer <= 0)
                {
                    animate = false;
                    pos = start;
					if(EventEndHiding != null)
					{
						EventEndHiding();
					}
                }
            }

            if (iconButton && PlayerPrefs.GetInt("iAds", 0) == 1)
            {
                m_COTransform.localPosition = pos + downMove;
            }
            else
            {
                m_COTransform.localPosition = pos;
            }
        }
		
		if(startGrow)
		{
			// This local timer is separate from the slide timer field. Clamp01 yields exactly 1
			// after 0.1 seconds of real time, so the equality test ends the grow.
			float timer = Time.realtimeSinceStartup - startTime;
			float t = Mathf.Clamp01(timer / 0.1f);
			
			m_COTransform.localScale = Vector3.Lerp(Vector3.zero, oScale, t);
			
			if(t == 1)
			{
				m_COTransform.localScale = oScale;
				startGrow = false;
			}
		}
    }

    /// <summary>
    /// The banner callbacks reapply the position immediately; otherwise Update only rewrites the
    /// transform while animate is true.
    /// </summary>
    void EvBannerNotActive()
    {
        m_COTransform.localPosition = pos;
    }

    void EvBannerActive()
    {
        m_COTransform.localPosition = pos + downMove;
    }

    /// <summary>
    /// Does nothing when disableClose is set. timer is not reset, so opening resumes from wherever
    /// the last close left it.
    /// </summary>
    public void Open()
    {
        
        if (!disableClose)
        {
            animate = true;
            dir = 0.005f;

            if (Delay > 0)
            {
                delay = true;
                delay_timer = Delay;
            }
        }
		
    }
    /// <summary>
    /// Ignores and clears Delay, so the slide starts on the next frame.
    /// </summary>
    public void SpecialOpen()
    {
        if (specialObject)
        {
            animate = true;
            dir = 0.005f;
			
			Delay = 0.0f;
			delay = false;
            delay_timer = Delay;
        }
    }

    /// <summary>
    /// A second Close during closing is ignored. Otherwise closing restarts at timer 0.1, where the
    /// eased value is 1-(0.3)^5 ≈ 0.998, and reaches start after 20 frames.
    /// </summary>
    public void Close()
    {
        if (pos != start)
        {
            if (dir < 0)
                return;
            else
            {
                animate = true;
                timer = 0.1f;
                dir = -0.005f;
            }
        }
        else
        {
            delay_timer = 0.0f;
            animate = false;

            dir = -0.005f;
            timer = 0;			
        }
    }
    public void SpecialClose()
    {
        if (specialObject)
        {
            animate = true;
            timer = 0.1f;
            dir = -0.005f;
        }
    }

	public void ResetScale()
	{
		m_COTransform.localScale = oScale;
	}

    /// <summary>
    /// Quintic ease-out. After the multiply and divide by d cancel, ts is t, tc is t² and tse is
    /// t³, and the sum equals 1-(1-t)^5. For example, t 0.5 gives 0.96875.
    /// </summary>
    float easing_function1(float t)
    {
        t = Mathf.Clamp01(t);
        float b = 0;
        float c = 1f;
        float d = 40;

        t = t * d;

        float ts = t / d;
        t = ts;
        float tc = ts * t;
        float tse = tc * t;

        return b + c * (tse * tc + -5 * tc * tc + 10 * tse + -10 * tc + 5 * t);
    }
}
