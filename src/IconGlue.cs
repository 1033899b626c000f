/*
 * Positions a rendered object inside either the screen or its parent's bounds using fractional
 * offsets, then moves an attached ButtonsWlot's start and end points to match.
 */
using UnityEngine;

public class IconGlue : MonoBehaviour
{
    public IconGlue Parent;
    public Vector2 ParentDelta;
    public Vector2 LocalDelta;
    public ButtonsWlot button;

    void Awake( ) 
    {
        button = (ButtonsWlot) gameObject.GetComponent(typeof(ButtonsWlot));
    }
  
    /// <summary>
    /// Recurses up the Parent chain first, so each parent is placed before its bounds are read; a
    /// null Parent uses the camera's screen corners instead.
    /// </summary>
    public void UpdateLepy(Camera GUICamera)
    {
        Bounds Outter = new Bounds(Vector3.zero, Vector3.zero);

        if(Parent == null) 
        {
            Outter.SetMinMax(GUICamera.ScreenToWorldPoint(new Vector3(0, 0, 0)), 
                GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)));
        }
        else 
        { 
            Parent.UpdateLepy(GUICamera);
            Outter = Parent.renderer.bounds;
        }

        Vector3 Pos = transform.position;
        Vector3 NewPos = Outter.min;
        NewPos.z = Pos.z;
        // ParentDelta picks a point between the outer edges, inset by half this object's size: x
        // at 0 hugs the left and 1 the right, and y is flipped so 0 hugs the top. With outer x
        // from 0 to 10, half-width 1 and ParentDelta.x 0.5, x = 0 + 1 + (10 - 1 - 1) * 0.5 = 5.
        NewPos.x += renderer.bounds.extents.x + (Outter.max.x - renderer.bounds.extents.x - (Outter.min.x + renderer.bounds.extents.x)) * ParentDelta.x;
        NewPos.y += renderer.bounds.extents.y + (Outter.max.y - renderer.bounds.extents.y - (Outter.min.y + renderer.bounds.extents.y)) * (1.0f - ParentDelta.y);
        // LocalDelta then offsets the position by multiples of this object's own size.
        NewPos.x += renderer.bounds.size.x * LocalDelta.x;
        NewPos.y += renderer.bounds.size.y * LocalDelta.y;

        transform.position = NewPos;

        if (button) {
            // The old start-to-end vector is kept and re-anchored at the button's new local
            // position.
            Vector3 direction = button.end - button.start;
            button.start = button.transform.localPosition;
            button.end = button.start + direction;
        }
    }
}
