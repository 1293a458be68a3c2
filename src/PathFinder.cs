/*
 * Finds grid paths with A* through a singleton built by CreateInstance, which must run before
 * GetInstance returns anything but null. FindPath rounds the world start and end to cells on the
 * x/z plane and expands eight neighbors per node. Each move costs a base amount for its direction
 * plus terrain and prohibited-area penalties; water, and rock in NoDrill mode, block a move. When
 * the end cell leaves the open list, BuildFoundedPath walks the parents back into turn points, and
 * OptimizeWayPoints drops points that a clear raycast lets it skip. Nodes, the open list and the
 * buffers are shared across calls, and each call bumps the search id so that stale nodes reset
 * lazily.
 */
using AllEnums;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class PathFinder {
	
	[System.NonSerialized]
	private static PathFinder instance;
	
	/// <summary>
	/// Rock cost per PathFindingTypeEnum; only the three types added in the constructor are
	/// present, and unboxing the missing entry of any other type throws.
	/// </summary>
	private Hashtable gRockCostByPathFindingType;
	
	private Map map;
	
	/// <summary>
	/// Incremented by Clear at the start and end of every search; each MapNode compares it with its
	/// own id to tell whether its data is stale.
	/// </summary>
	private int currentPathFindingId;
	
	private BinaryHeap openList;
	
	/// <summary>
	/// 10 and 14 approximate 1 and √2 scaled by ten, which keeps diagonal steps in integers.
	/// </summary>
	private readonly int gHorizontalOrVerticalCost;
	private readonly int gDiagonalCost;
	
	private readonly int gRockTimeCost;
	private readonly int gRockEnergyCost;
	private readonly int gRockNoDrillCost;
	
	/// <summary>
	/// Set from the table at the start of each FindPath; -1 makes rock impassable.
	/// </summary>
	private int gRockCost;
	
	private T_Terrain terrainMap;
	
	private Vector2 startPosition;
	private Vector2 endPosition;
	
	private Vector3 realEndPosition;
	private Vector3 realStartPosition;
	
	private List<MapNode> neighborNodesArray;
	private List<int> tempGValueArray;
	
	private List<ProhibitedArea> prohibitedAreas;
	
	private List<Vector3> foundedWayPoints;
	
	private PathFinder(Map map) {
		this.gHorizontalOrVerticalCost = 10;
		this.gDiagonalCost = 14;
		
		this.gRockTimeCost = 5;
		this.gRockEnergyCost = 150;
		this.gRockNoDrillCost = -1;
		
		this.map = map;
		this.currentPathFindingId = 0;
		
		this.openList = new BinaryHeap();
		this.tempGValueArray = new List<int>();
		this.neighborNodesArray = new List<MapNode>();
		
		this.prohibitedAreas = new List<ProhibitedArea>();
		this.foundedWayPoints = new List<Vector3>();
		
		gRockCostByPathFindingType = new Hashtable();
		gRockCostByPathFindingType.Add(PathFindingTypeEnum.TimeCost, gRockTimeCost);
		gRockCostByPathFindingType.Add(PathFindingTypeEnum.EnergyCost, gRockEnergyCost);
		gRockCostByPathFindingType.Add(PathFindingTypeEnum.NoDrill, gRockNoDrillCost);
	}
	
	public static void CreateInstance(int sizeX, int sizeY) {
		PathFinder.instance = new PathFinder(new Map(sizeX, sizeY));
	}
	
	public static PathFinder GetInstance() {
		return instance;
	}
	
	public virtual FoundedPath FindPath(T_Terrain terrainMap, Vector3 startPosition, Vector3 endPosition, PathFindingTypeEnum pathFindingType) {
		return FindPath(terrainMap, startPosition, endPosition, pathFindingType, null);
	}
	
	public virtual FoundedPath FindPath(T_Terrain terrainMap, Vector3 startPosition, Vector3 endPosition, PathFindingTypeEnum pathFindingType, List<ProhibitedArea> prohibitedAreas) {
		
		// Equal start and end, under Unity's approximate Vector3 equality, return null, as does a
		// search whose open list empties before the end cell is reached.
		if(startPosition == endPosition) {
			return null;
		}

		int gValue;
		FoundedPath result = null;
		
		MapNode currentNode = null;
		
		// What a search that threw left behind (open list, areas, waypoints, search id) is
		// cleared first.
		Clear();
		
		if(prohibitedAreas != null) {
			// Copied after Clear, so only the areas passed to this call affect its costs.
			this.prohibitedAreas.AddRange(prohibitedAreas);
		}
		
		gRockCost = (int)gRockCostByPathFindingType[pathFindingType];
		this.terrainMap = terrainMap;
		
		realStartPosition = startPosition;
		realEndPosition = endPosition;
		
		// The y axis is dropped: world x and z are rounded to cells, e.g. (3.4, 7, 8.6) becomes
		// cell (3, 9).
		this.startPosition = new Vector2(Mathf.RoundToInt(startPosition.x), Mathf.RoundToInt(startPosition.z));
		this.endPosition = new Vector2(Mathf.RoundToInt(endPosition.x), Mathf.RoundToInt(endPosition.z));
		
		currentNode = GetMapNode(this.startPosition);
		
		// The start cell gets g 0 and no parent; that null parent is what ends the walk in
		// BuildFoundedPath.
		currentNode.Init(null, CalculateH(this.startPosition), 0);
		AddNodeToOpenList(currentNode);
		
		while(!openList.IsEmpty()) {
			
			currentNode = (MapNode)openList.RemoveFirstItem();
			AddNodeToClosedList(currentNode);
			
			// The end is checked when it leaves the open list, not when first discovered, so a
			// cheaper route found in between can still relink it.
			if(currentNode.GetPosition() == this.endPosition) {
				result = BuildFoundedPath(currentNode);
				break;
			} //if
			
			RefreshNeighborNodesForNode(currentNode);
			foreach (MapNode neighborNode in neighborNodesArray) {
				
				if(IsNodeInClosedList(neighborNode)) {
					continue;
				}
				
			    gValue = CalculateG(currentNode.GetPosition(), neighborNode.GetPosition());
				
				// CalculateG returns only the step cost; its -1 marker is tested before the
				// parent's g is added, so it cannot be hidden inside a sum.
				if(gValue == -1) {
					continue;
				}

				gValue += currentNode.GetGValue();
				
				if(IsNodeInOpenList(neighborNode)) {
					
					// An open node is relinked only when the route through the current node is
					// strictly cheaper, and the heap is told so it can reposition the node.
					if(gValue < neighborNode.GetGValue()) {
						neighborNode.SetParent(currentNode, gValue);
						openList.UpdateItem(neighborNode);
					} //if
					
				} else {
					
					neighborNode.Init(currentNode, CalculateH(neighborNode.GetPosition()), gValue);
					AddNodeToOpenList(neighborNode);
					
				}
				
			}
			
		} //while
		
		// This second Clear bumps the id again and empties the shared buffers; the result survives
		// because OptimizeWayPoints built a new list.
		Clear();
		
		return result;
	    
	}
	
	private void AddNodeToOpenList(MapNode mapNode) {
		openList.InsertItem(mapNode);
		mapNode.SetAddedToOpenList();
	}
	
	private void AddNodeToClosedList(MapNode mapNode) {
		mapNode.SetAddedToClosedList();
	}
	
	private bool IsNodeInOpenList(MapNode mapNode) {
		return mapNode.IsInOpenList();
	}
	
	private bool IsNodeInClosedList(MapNode mapNode) {
		return mapNode.IsInClosedList();
	}

	/// <summary>
	/// Fills the shared list with the eight surrounding cells, clockwise from the top; each lookup
	/// also resets a stale node.
	/// </summary>
	private void RefreshNeighborNodesForNode(MapNode mapNode) {
		
		neighborNodesArray.Clear();
		
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() + Vector2.up)); //Top
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() + Vector2.up + Vector2.right)); //RightTop
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() + Vector2.right)); //Right
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() + Vector2.right - Vector2.up)); //RightBottom
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() - Vector2.up)); //Bottom
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() - Vector2.right - Vector2.up)); //LeftBottom
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() - Vector2.right)); //Left
		neighborNodesArray.Add(GetMapNode(mapNode.GetPosition() - Vector2.right + Vector2.up)); //LeftTop
		
	}
	
	/// <summary>
	/// Walks parents from the end node back to the start. The first waypoint is the real end
	/// position, with y taken from the real start. Direction is measured from the last reference
	/// point to each ancestor and normalized, so cells on one straight line share a direction. When
	/// the direction changes, the previous node becomes the new reference. The first such change
	/// only sets isEnded, and each later one adds the turn node. The start cell itself is never
	/// added.
	/// </summary>
	private FoundedPath BuildFoundedPath(MapNode endMapNode) {
		
		Vector2 lastDirection = Vector2.zero;
		Vector2 direction = default(Vector2);
		
		MapNode currentMapNode = endMapNode;
		
		Vector2 currentPosition = new Vector2(realEndPosition.x, realEndPosition.z);
		Vector2 lastPosition = currentPosition;

		bool isEnded = false;
		
		foundedWayPoints.Add(new Vector3(currentPosition.x, realStartPosition.y, currentPosition.y));
		
		// The end node's g has accumulated every step, so it is the cost of the whole path.
		int gValue = currentMapNode.GetGValue();
		
		while(currentMapNode.GetParent() != null) {
			
			currentMapNode = currentMapNode.GetParent();
			
			direction = currentMapNode.GetPosition() - currentPosition;
			direction.Normalize();
			
			if(lastDirection == Vector2.zero) {
				lastDirection = direction;
			}
			
			if(lastDirection != direction) {
				lastDirection = direction;
				currentPosition = lastPosition;
				if(isEnded) foundedWayPoints.Add(new Vector3(currentPosition.x, realStartPosition.y, currentPosition.y));
				isEnded = true;
			}
			
			lastPosition = currentMapNode.GetPosition();
			
		}
		
		List<Vector3> optimizedWayPoints = OptimizeWayPoints(this.foundedWayPoints);
		
		return new FoundedPath(optimizedWayPoints, gValue);
		
	}
	
	/// <summary>
	/// Keeps the first point as the anchor and tests each later point at least two indices past it.
	/// Each test casts a ray from the anchor toward that point against layer 23, then layer 29. On
	/// a hit, the point just before becomes the new anchor and is kept. For P0..P3, no hits give
	/// [P0, P3], and a hit on P0→P2 gives [P0, P1, P3] if P1→P3 is clear. An empty list stays
	/// empty.
	/// </summary>
	private List<Vector3> OptimizeWayPoints(List<Vector3> foundedPathWayPoints) {
		
		List<Vector3> result = new List<Vector3>();
		
		if(foundedPathWayPoints.Count > 0) {
			
			RaycastHit hit = new RaycastHit();
			
			int currentIndex = 0;
			int lastFoundedPositionIndex = currentIndex;
			
			Vector3 currentPosition = foundedPathWayPoints[currentIndex];
			Vector3 nextPosition = new Vector3();
			
			result.Add(currentPosition);
			
			currentIndex++;
			
			while(currentIndex < foundedPathWayPoints.Count) {
					
				if(currentIndex - 1 > lastFoundedPositionIndex) {
					
					nextPosition = foundedPathWayPoints[currentIndex];
					
					bool isHit = false;
					
					Vector3 direction = nextPosition - currentPosition;
					
					float distance = Vector3.Distance(currentPosition, nextPosition);
					
					isHit = Physics.Raycast(currentPosition, direction, out hit, distance, 1 << 23);
					
					if(!isHit) {
						
						isHit = Physics.Raycast(currentPosition, direction, out hit, distance, 1 << 29);
						
					} // if
					
					if(isHit) {
						lastFoundedPositionIndex = currentIndex - 1;
						currentPosition = foundedPathWayPoints[lastFoundedPositionIndex];
						result.Add(currentPosition);
					}
					
				}
				
				currentIndex++;
				
			} // while
			
			// Adds the last point unless it already became the anchor; with a single point the
			// loop never runs and that point is not added twice.
			if(lastFoundedPositionIndex < foundedPathWayPoints.Count - 1) {
				result.Add(foundedPathWayPoints[foundedPathWayPoints.Count - 1]);
			}
				
		} // if
		
		return result;
		
	}
	
	/// <summary>
	/// Every node fetch passes through here, so a node left from an older search is cleared before
	/// it is used.
	/// </summary>
	private MapNode GetMapNode(Vector2 position) {
		MapNode mapNode = map.GetMapNode(position);
		this.Validate(mapNode);
		return mapNode;
	}
	
	private void Validate(MapNode mapNode) {
		if(!mapNode.IsValid(currentPathFindingId)) {
			mapNode.Clear(currentPathFindingId);
		}
	}
	
	/// <summary>
	/// Manhattan distance in cells without the ×10 scale, e.g. 7 from (0,0) to an end at (3,4),
	/// while g adds a base of 10 or 14 per step.
	/// </summary>
	private int CalculateH(Vector2 position) {
		return (int)(Mathf.Abs(position.x - endPosition.x) + Mathf.Abs(position.y - endPosition.y));
	}
	
	/// <summary>
	/// A straight step costs 10 plus the full cost of the target and of the two cells beside it
	/// across the movement; moving right onto p adds p, p+(0,1) and p−(0,1). A diagonal step costs
	/// 14 plus the target at full weight and six cells around it at half weight. Any -1 makes the
	/// whole step -1. Example: a diagonal onto ground with one rock neighbor under EnergyCost gives
	/// 14 + 75 = 89.
	/// </summary>
	private int CalculateG(Vector2 parentPosition, Vector2 position) {
		
		tempGValueArray.Clear();
		
		int gValueForTile = 0;
		
		Vector2 direction = position - parentPosition;

		if (direction.x == 0 || direction.y == 0)
		{
			
			gValueForTile = gHorizontalOrVerticalCost;
			
			tempGValueArray.Add(GetGForPosition(position, 1.0f));
			tempGValueArray.Add(GetGForPosition(position + new Vector2(-direction.y, direction.x), 1.0f));
			tempGValueArray.Add(GetGForPosition(position + new Vector2(direction.y, -direction.x), 1.0f));
			
		} else {
			
			gValueForTile = gDiagonalCost;
			
			tempGValueArray.Add(GetGForPosition(position, 1.0f));
			
			tempGValueArray.Add(GetGForPosition(position + Vector2.up, 0.5f));
			tempGValueArray.Add(GetGForPosition(position - Vector2.up, 0.5f));
			
			tempGValueArray.Add(GetGForPosition(position + Vector2.right, 0.5f));
			tempGValueArray.Add(GetGForPosition(position - Vector2.right, 0.5f));
			
			tempGValueArray.Add(GetGForPosition(position + new Vector2(direction.x, -direction.y), 0.5f));
			tempGValueArray.Add(GetGForPosition(position + new Vector2(-direction.x, direction.y), 0.5f));
			
		}
		
		foreach (int gValue in tempGValueArray) {
			
			if(gValue == -1) {
				gValueForTile = -1;
				break;
			}
			
			gValueForTile += gValue;
			
		}
		
		return gValueForTile;
	}
	
	/// <summary>
	/// Sums the penalties of every prohibited area containing the cell, then applies terrain. Water
	/// returns -1 and discards that sum. Rock returns -1 in NoDrill mode or otherwise adds the rock
	/// cost times the weight, truncated, e.g. (int)(5 × 0.5) = 2. Road, snow and ground add
	/// nothing.
	/// </summary>
	private int GetGForPosition(Vector2 position, float valueMultiplicator) {
		
		int result = 0;
		
		foreach (ProhibitedArea prohibitedArea in prohibitedAreas) {
			if(prohibitedArea.Intersect(position)) {
				result += prohibitedArea.GetProhibitedValue();
			}
		}
		
		switch(this.terrainMap.grid[(int)position.x, (int)position.y]) {
		
			case (int)TerrainType.Water:
				result = -1;
				break;
				
			case (int)TerrainType.Rock:
				
				if(this.gRockCost == -1) {
					result = -1;
				} else {
					result += (int)(this.gRockCost * valueMultiplicator);
				}
				break;
				
			case (int)TerrainType.Road:
			case (int)TerrainType.Snow:
			case (int)TerrainType.Ground:
				result += 0;
				break;		
			
		}
		
		return result;
		
	}
	
	/// <summary>
	/// A new id makes every node from earlier searches stale without walking the map.
	/// </summary>
	private void Clear() {
		currentPathFindingId++;
		openList.Clear();
		prohibitedAreas.Clear();
		foundedWayPoints.Clear();
	}
	
}
