/*
 * A planted mine attached under a parent that carries the T_AOE area effect. It counts its
 * lifetime in Update and explodes once time passes liveTime, or at once when an object on layer 8,
 * 9 or 20 other than the dropper enters its trigger. Explode spawns the particle prefab, plays its
 * sound, hands the firing entity to the new explosion, runs the area effect and destroys both the
 * parent and this object; the destroyed flag stops a second call in the same frame from repeating
 * this.
 */
using UnityEngine;
[System.Serializable]
public class T_Mine : MonoBehaviour, IFired
{
    GameObject firingEntity;
    public float liveTime = 0F;
    public float activateTime; //sec
    float time = 0;
    T_AOE aoe;
    public bool destroyed;
    public GameObject particle;
    GameObject dropper;
    bool mainUnitInside;

    private float damageMultiplier;

    public SoundProxy plantSoundProxy;

    /// <summary>
    /// Corrections add to the shared T_AOE values and stack across calls; Awake must have run so
    /// aoe is set.
    /// </summary>
    public virtual void SetRadiusCorrection(int rad)
    {
        aoe.radius = aoe.radius + rad;
    }
    public virtual void SetExplodeCorrection(int expl)
    {
        aoe.power = aoe.power + expl;
    }
    
    public virtual void Awake()
    {
        aoe = transform.parent.GetComponent<T_AOE>();
    }
    public virtual void SetDropper(GameObject dropper)
    {
        this.dropper = dropper;
    }

    public virtual void Start()
    {
        time = 0;
        destroyed = false;
        mainUnitInside = true;
        plantSoundProxy.PlayProxy(plantSoundProxy.GetComponent<AudioSource>(), plantSoundProxy.transform);
    }

    public virtual void SetDamageMultiplier(float multiplier)
    {
        damageMultiplier = multiplier;
    }

    public virtual float GetDamageMultiplier()
    {
        return damageMultiplier;
    }

    public virtual float DamageAmount(Collision collision)
    {
        return 0f;
    }

    public virtual void SetFiringEntity(GameObject firingEntity)
    {
        this.firingEntity = firingEntity;
    }

    public virtual GameObject GetFiringEntity()
    {
        return firingEntity;
    }

    public virtual void Explode()
    {
        if (destroyed) return;
        destroyed = true;
        GameObject explosion = (GameObject)Instantiate(particle, transform.position, transform.rotation);
        explosion.GetComponent<SoundProxy>().PlayProxy(explosion.GetComponent<AudioSource>(), explosion.transform);
        MWGameObject.GetComponentWithInterface<IFired>(explosion).SetFiringEntity(firingEntity);
        aoe.AOE();
        Destroy(transform.parent.gameObject);
        Destroy(gameObject);
    }
    public virtual void OnTriggerEnter(Collider other) {
        // The dropper entering only sets mainUnitInside, so the unit that planted the mine does
        // not set it off.
        if (other.gameObject.layer != 8 && other.gameObject.layer != 9 && other.gameObject.layer != 20)
            return;
        if (other.gameObject == dropper)
            mainUnitInside = true;
        else
            Explode();
    }
    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject == dropper)
            mainUnitInside = false;
    }

    public virtual void Update()
    {
        time += Time.deltaTime;
        // With the default liveTime of 0 the mine explodes on its first Update.
        if (time > liveTime)
        {
            Explode();
        }
    }
}
