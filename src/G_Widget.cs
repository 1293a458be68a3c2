/*
 * Collects the child TextMesh components in Start, then lets callers set one line's text by index
 * or show and hide them all. Both calls need Start to have run first.
 */
using UnityEngine;

[System.Serializable]
public class G_Widget : MonoBehaviour
{
  private TextMesh[] components;
  
  public G_Widget()
  {
  }
  
	public virtual void Awake()
	{
	}
  
  public virtual void SetText( int line, string str)
  {
    components[line].text = str;
  }
  
  public virtual void Enabled( bool en)
  {
    foreach (TextMesh component in components)
      component.renderer.enabled = en;
  }
  
  public virtual void Start()
  {
    components = gameObject.GetComponentsInChildren<TextMesh>();
  }
  
  public virtual void Update() {}
}
