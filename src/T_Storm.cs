/*
 * Moves a storm around a rectangular area. Start spawns the chosen effector prefab as a child and
 * centres the storm. Each Update drifts it in a random direction at a random speed, re-rolled when
 * a random move time runs out, and clamps it to Area. Helper methods place it randomly, at the
 * centre, or at a fraction of the area. PlaySounds starts the sounds of the storm and of its
 * StormCollider child.
 */
using System;
using UnityEngine;

[Serializable]
public class T_Storm : MonoBehaviour
{
    public GameObject[] effectors;
    public int chosenEffector;
    public float moveTime;
    public Vector3 moveVect;
    public float speed;
    public Rect Area;

    private bool testMode = false;

    private GameObject effectorInstance;
    
    public virtual void RandomPosition()
    {
        Vector3 pos = transform.position;
        // This placement ignores Area: x and z each land between 35 and 65.
        pos.x = UnityEngine.Random.value * 30 + 35;
        pos.z = UnityEngine.Random.value * 30 + 35;
        transform.position = pos;
    }
    
	public virtual void ResetPosition()
	{
		Vector3 pos = transform.position;
		pos.x = Area.center.x;
		// Area lies in the x–z plane, with the rect's x mapped to world x and the rect's y to
		// world z.
		pos.z = Area.center.y;
		transform.position = pos;
	}

	public virtual void SetPosition(float x, float y)
	{
		Vector3 pos = transform.position;
		// x and y are fractions of the area, e.g. Area x 0 and width 100 with x 0.25 gives world x
		// 25.
		pos.x = Area.x + x * Area.width;
		pos.z = Area.y + y * Area.height;
		transform.position = pos;
	}

    public virtual void Start()
    {
        GenerateEffector();
        ResetPosition();
    }

    public virtual void GenerateEffector()
    {
        // Destroying the previous instance first keeps at most one effector child.
        if(effectorInstance) Destroy(effectorInstance);

        effectorInstance = Instantiate(effectors[chosenEffector], transform.position, Quaternion.identity) as GameObject;
        effectorInstance.transform.parent = transform;
    }

    public virtual void Update()
    {
        if(moveTime <= 0)
        {
            // Each new move lasts 1 to 24 seconds at speed 0.5 to 2.5. Each direction component is
            // between -1 and 1 and is not normalised, so diagonal moves cover more ground.
            moveTime = 1 + UnityEngine.Random.value * 23;
            moveVect = new Vector3(-1 + UnityEngine.Random.value * 2, 0, -1 + UnityEngine.Random.value * 2);
            speed = 0.5f + UnityEngine.Random.value * 2;
        }

        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(transform.position.x + moveVect.x * Time.deltaTime * speed, Area.left, Area.right);
        // Rect.top and bottom are yMin and yMax, so z stays between Area.y and Area.y plus height.
        pos.z = Mathf.Clamp(transform.position.z + moveVect.z * Time.deltaTime * speed, Area.top, Area.bottom);
        transform.position = pos;

        moveTime -= Time.deltaTime;

        if(testMode) TestUpdateOverride();
    }

    public virtual void TestUpdateOverride()
    {
        GameObject t = GameObject.FindWithTag("MainBase");
        if(t)
        {
            Vector3 pos = transform.position;
            // The storm is pinned 20 units along x from the object tagged MainBase, at the same z.
            pos.x = 20 + t.transform.position.x;
            pos.z = t.transform.position.z;
            transform.position = pos;
        }
    }

	public virtual void PlaySounds()
	{
		SoundProxy s = GetComponent<SoundProxy>();
        s.PlayProxy(audio, transform);
			
		// A child named "StormCollider" with a SoundProxy and an audio source must exist.
		SoundProxy sc = transform.Find("StormCollider").GetComponent<SoundProxy>();
        sc.PlayProxy(sc.audio, sc.transform);
	}
	
	public virtual void Main()
	{
		
	}
}
