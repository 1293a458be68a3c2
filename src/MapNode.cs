/*
 * An A* search node for one grid cell that holds its parent, its f, g and h costs and its
 * open/closed state. Nodes are not reset before each search. Instead each node stores the id of
 * the search that last touched it, and PathFinder clears a node on first access when that id
 * differs from the current one.
 */
using AllEnums;
using UnityEngine;
using System;

[Serializable]
public class MapNode : IBinaryHeapItem {
	
	private int currentPathFindingId;
	private MapNodeStateEnum currentMapNodeState;
	
	private Vector2 position;
	
	private MapNode parent;
	
	private int fValue;
	private int hValue;
	private int gValue;
	
	public MapNode(Vector2 position) {
		this.position = position;
		this.currentPathFindingId = 0;
		this.currentMapNodeState = MapNodeStateEnum.NotUsed;
	}
	
	public virtual bool IsValid(int pathFindingId) {
		return (currentPathFindingId == pathFindingId);
	}
	
	/// <summary>
	/// h is stored before SetParent because SetParent recomputes f as g + h; in the other order f
	/// would use the previous h.
	/// </summary>
	public virtual void Init(MapNode parent, int hValue, int gValue) {
		this.hValue = hValue;
		this.SetParent(parent, gValue);
	}
	
	public virtual void Clear(int pathFindingId) {
		this.currentPathFindingId = pathFindingId;
		
		this.currentMapNodeState = MapNodeStateEnum.NotUsed;
		
		this.hValue = 0;
		this.fValue = 0;
		this.gValue = 0;
		this.parent = null;
	}
	
	public virtual void SetAddedToOpenList() {
		this.currentMapNodeState = MapNodeStateEnum.InOpenList;
	}
	
	public virtual void SetAddedToClosedList() {
		this.currentMapNodeState = MapNodeStateEnum.InClosedList;
	}
	
	public virtual bool IsInOpenList() {
		return (currentMapNodeState == MapNodeStateEnum.InOpenList);
	}
	
	public virtual bool IsInClosedList() {
		return (currentMapNodeState == MapNodeStateEnum.InClosedList);
	}
	
	public virtual int GetGValue() {
		return gValue;
	}
	
	public virtual Vector2 GetPosition() {
		return position;
	}
	
	public virtual void SetParent(MapNode parent, int gValue) {
		this.parent = parent;
		this.gValue = gValue;
		this.fValue = gValue + hValue;
	}
	
	public virtual MapNode GetParent() {
		return parent;
	}
	
    /// <summary>
    /// The heap value is f, e.g. g 24 plus h 5 gives 29.
    /// </summary>
    public virtual int GetValue() {
		return fValue;
	}
	
}
