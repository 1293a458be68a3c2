/*
 * Tracks the T_Items whose colliders are inside this object's trigger, and keeps the object on its
 * parent's position. Every quarter second the list is re-sorted by distance to that parent, so
 * index 0 is the nearest item. Items passed to MarkItemAsNonWalkable are dropped and not re-added
 * later. On the player's detector, Update flashes a child arrow mesh toward the nearest item, with
 * a pause between flashes that grows with the item's distance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class T_Detecting : MonoBehaviour
{
    public Transform center;
    private float timer;
    private MeshRenderer arrow;
    public bool isPlayer;
    /// <summary>
    /// Kept sorted by distance only as of the last SortDetectedItems call, so the order can be up
    /// to sortingInterval seconds stale.
    /// </summary>
    private List<T_Items> detectedItems;
    
    private float lastSortingTime = 0;
    private readonly float sortingInterval = 0.25f;

    /// <summary>
    /// Shown code only adds to this list, so a marked item stays excluded from detection for the
    /// life of this component.
    /// </summary>
    private List<T_Items> nonWalkableItems;

    public virtual void MarkItemAsNonWalkable(T_Items item)
    {
        nonWalkableItems.Add(item);
        detectedItems.Remove(item);
    }

    public virtual T_Items GetNearestItem()
    {
        // Relies on the periodic sort; between sorts, index 0 may no longer be the closest item.
        return detectedItems.Count>0 ? detectedItems[0] : null;
    }

    public virtual T_Items GetNearestItem(List<int> itemTypes)
    {
        // Walks in sorted order, so the first match is the nearest item of any listed type.
        foreach(T_Items item in detectedItems)
        {
            if (itemTypes.Contains(item.GetItemType()))
                return item;
        }
        return null;
    }

    private void SortDetectedItems()
    {
        // List.Remove deletes only the first matching entry; the comparer then moves any other
        // nulls after all real items.
        detectedItems.Remove(null);
        detectedItems.Sort(DetectedItemComparer);
    }

    private int DetectedItemComparer(T_Items item1, T_Items item2)
    {
        if (item1 == null && item2 == null) return 0;
        if (item1 == null) return 1;
        if (item2 == null) return -1;

        float dist1 = (item1.transform.position - center.position).magnitude;
        float dist2 = (item2.transform.position - center.position).magnitude;
        return dist1.CompareTo(dist2);
    }

    public virtual void Awake()
    {
        // Requires a parent and a child MeshRenderer; Awake throws otherwise.
        center = transform.parent.transform;
        arrow = (MeshRenderer)GetComponentInChildren(typeof(MeshRenderer));
        arrow.enabled = false;
        detectedItems = new List<T_Items>();
        nonWalkableItems = new List<T_Items>();
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        T_Items item = other.gameObject.GetComponent<T_Items>();
        // Both checks ignore colliders without T_Items; only the player's detector also skips
        // items whose style is 2.
        if (item == null || isPlayer && item.GetStyle() == 2) return;

        if (!nonWalkableItems.Contains(item))
            detectedItems.Add(item);
    }

    public virtual void OnTriggerStay(Collider other)
    {
        
    }

    public virtual void OnTriggerExit(Collider other)
    {
        T_Items item = other.gameObject.GetComponent<T_Items>();
        detectedItems.Remove(item);
    }

    // Update is called once per frame
    public virtual void Update()
    {
        transform.position = center.transform.position;
        // Sorting is throttled on Time.fixedTime to limit distance computations per frame.
        if (Time.fixedTime - lastSortingTime >= sortingInterval) 
        {
            lastSortingTime = Time.fixedTime;
            SortDetectedItems();
        }

        timer += Time.deltaTime;
        if (isPlayer)
        {
            if (GetNearestItem() == null)
            {
                arrow.enabled = false;
                timer = 0;
                return;
            }

            Vector3 gPos = GetNearestItem().transform.position;
            // Squared distance, so the flash timing grows with distance squared.
            float dis = (transform.position-gPos).sqrMagnitude;
            
            // Example: at 10 units dis is 100, so the arrow shows from 1 s to 1.5 s, then stays
            // hidden until the cycle restarts at 2 s.
            if (timer > dis/100)
            {
                if (timer < dis/100+0.5f)
                {
                    arrow.enabled = true;
                    // Forward points from the item to this object.
                    transform.forward = transform.position - gPos;
                    transform.right = Vector3.Cross(transform.forward, transform.up);
                }
                else
                    arrow.enabled = false;
                if (timer > dis/50)
                {
                    arrow.enabled = false;
                    timer = 0;
                    return;
                }
            }
        }
    }

    public virtual void Main()
    {

    }
}
