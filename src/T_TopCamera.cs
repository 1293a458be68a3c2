/*
 * Keeps a camera above its parent ship and turns player zoom and pan into camera values. Start
 * records whether rotation is enabled. Update derives the height from zoom and then follows the
 * parent, and the getters return a position offset and a pitch.
 */
using UnityEngine;
using System;

[System.Serializable]
public class T_TopCamera : MonoBehaviour {
    public	float height;
    private	Quaternion staticRotation;
    public	Transform parentShip;
    private	bool rotating;

    public	T_PlayerControl playerControl;

    public void Start () 
    {
        staticRotation = Camera.main.transform.rotation;
        rotating = (GameMgr.Instance.CameraDynamic == 1);
    }

    public bool GetRotated() {
        return rotating;
    }

    public void CameraFollowOnTop() 
    {
        // When rotation is off, both cameras are reset every frame to the rotation Main Camera had
        // at Start.
        if (!rotating)  {
            GameObject.Find("Main Camera").transform.rotation = staticRotation;
            GameObject.Find("Secondary Camera").transform.rotation = staticRotation;		
        }
      
      if(parentShip == null)
	        if(transform.parent != null) {
                    Vector3 position = transform.position;
                    // Follow ship x, z
                    position.x = transform.parent.position.x;
                    position.z = transform.parent.position.z;
                    // Follow ship y + height
                    position.y = transform.parent.position.y + height;
                    transform.position = position;
	        }
    }
    
    public void Update () 
    {
        // Zoom 0 gives height 9 and zoom 1 gives 18; without playerControl the height stays 9.
        height = (playerControl) ? playerControl.GetZoom() * 9f + 9f: 9f;
        CameraFollowOnTop();
    }

    public Vector3 GetCameraPosition() {
        Vector3 position;
        if (!rotating) {
            position = new Vector3(0, height, 0);
        }
        else {
            // Pan 0 gives 45° pitch and pan 1 gives 90°. At pan 1 and zoom 0 the offset is (0, 13,
            // 0), straight above at distance 13.
            float elevation = Mathf.Deg2Rad * ( playerControl.GetPan() * 45f + 45f);
            float distance = playerControl.GetZoom() * 17f + 13f;
            position = new Vector3(0, Mathf.Sin(elevation), -Mathf.Cos(elevation)) * distance;
        }
       	return position;
    }

    public Quaternion GetCameraRotation() {
	    float camera_view_angle = playerControl.GetPan() * 45f + 45f;
        return Quaternion.AngleAxis(camera_view_angle, Vector3.right);
    }

    public void Main () {}
}
