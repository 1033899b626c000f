/*
 * Repositions every IconGlue under this object, inactive ones included, against GUICamera on
 * Awake, and again each frame in the editor while UpdateMe is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IconGlueMaster : MonoBehaviour
{
  public Camera GUICamera;
  public bool UpdateMe;

  int updated_width;
  int updated_height;

  void Awake()
  {
    UpdateMe = false;
    UpdateGlue();
  }
  void Update()
  {
    if(Application.isEditor && UpdateMe)
      UpdatePositions();
  }
 
  public void UpdatePositions()
  {
    IconGlue[] Gluers;
    Gluers = gameObject.GetComponentsInChildren<IconGlue>(true);
    for(int n=0; n!=Gluers.Length; n++)
    {
      // Each child recurses through its own parents, so a shared parent is repositioned once for
      // every child below it.
      Gluers[n].UpdateLepy(GUICamera);
    }
    updated_width = Screen.width;
    updated_height = Screen.height;
  }

  void UpdateGlue()
  {
    UpdatePositions();
  }
}
