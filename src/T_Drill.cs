/*
 * Drill beam fired from the ship on entity. Initialize must run before Go, because it caches the
 * Ship. Go shows the beam at the ship's model and restarts its lifetime. While running, Update
 * drains the ship's energy, moves and widens the beam, and refires it when time runs out. End
 * hides and silences it.
 */
using UnityEngine;

[System.Serializable]
public class T_Drill : MonoBehaviour {
    public GameObject entity;

    public Ship sEntity;
    public float speed;
    public float liveTime;
    
    private float time;
    private bool isRunning;
    private Vector3 direction;

    private Quaternion rot;

    public virtual void Awake () {
        
    }

    public virtual void Initialize()
    {
        isRunning = false;
        sEntity = entity.GetComponent<Ship>();
        // Lower AudioSource priority values rank higher, so this ship's drill outranks others'
        // drills.
        audio.priority = sEntity.myShip == true? 149:159;
    }
	
	public virtual void Go(Vector3 dir) {
        GetComponent<SoundProxy>().PlayProxy(audio, transform);
        renderer.enabled = true;
        collider.enabled = true;
        transform.localScale = new Vector3(0.3f, 1, 0.3f);
        // Placed one direction vector ahead of the model child, which must exist.
        transform.position = entity.transform.Find("model").position+ dir;
        transform.rotation = entity.transform.rotation;
        transform.Rotate(0, 180, 0);
        transform.parent = sEntity.transform;
        time = liveTime;
        direction = dir;
        isRunning = true;
	}

    public virtual void End()
    {
        GetComponent<SoundProxy>().StopProxy();
        renderer.enabled = false;
        collider.enabled = false;
        audio.Stop();
        isRunning = false;
    }

    public virtual void Update()
    {
        if (isRunning)
        {
            // Passes -500 per second to UpdateEnergy.
            sEntity.UpdateEnergy(-Time.deltaTime * 500, 0);

            time -= Time.deltaTime;
            if (time <= 0)
                Go(entity.transform.forward);
            // Turning the ship more than 30 degrees from the firing direction restarts the beam
            // along the new heading.
            if(Vector3.Angle(direction, entity.transform.forward) > 30)
                Go(entity.transform.forward);

            transform.position += Time.deltaTime * speed * direction;
            // The growth is added each frame, not scaled by deltaTime, so the beam widens faster
            // at higher frame rates.
            transform.localScale += new Vector3(0.004f, 0, 0.01f);
        }       
    }

    public virtual void Main()
    {
        
    }
}
