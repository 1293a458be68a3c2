/*
 * Grid of MapNode objects created once, each holding its own cell coordinates; a Vector2 lookup
 * truncates its float coordinates to ints.
 */
using UnityEngine;
using System;

[Serializable]
public class Map {
	
	private MapNode[,] mapNodes;
	
	public Map(int sizeX, int sizeY) {
		mapNodes = new MapNode[sizeX, sizeY];
		for (int x = 0; x < sizeX; x++) {
			for (int y = 0; y < sizeY; y++) {
				mapNodes[x, y] = new MapNode(new Vector2(x, y));
			}
		}
	}
	
	public virtual MapNode GetMapNode(int x, int y) {
		return mapNodes[x, y];
	}
	
	public virtual MapNode GetMapNode(Vector2 position) {
		return GetMapNode((int)position.x, (int)position.y);
	}
	
}
