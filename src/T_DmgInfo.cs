/*
 * Floating damage number: SetInfo writes the value into the TextMesh, Start tilts it 45 degrees,
 * and Update lifts it until liveTime runs out and destroys it.
 */
using UnityEngine;

[System.Serializable]
public class T_DmgInfo : MonoBehaviour
{
	private TextMesh gText;
	public float liveTime;

	// Use this for initialization
	public virtual void Awake() {
        gText = gameObject.GetComponent<TextMesh>();
	}

    public virtual void SetInfo(int point)
    {
        gText.text = point.ToString();
    }

    public virtual void Start() {
        transform.Rotate(new Vector3(45f, 0, 0));
    }
	
	// Update is called once per frame
	public virtual void Update() {
		// Rises 3 units per second regardless of frame rate.
		transform.position = new Vector3(transform.position.x, transform.position.y+Time.deltaTime*3, transform.position.z);
        liveTime -= Time.deltaTime;
        if (liveTime <= 0)
            Destroy(gameObject);
	}

    public virtual void Main()
    {
        
    }
}
