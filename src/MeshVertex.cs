/*
 * Identifies a vertex by its mesh's grid position and its index in that mesh's dim-by-dim vertex
 * array, and finds neighbours that may lie in adjacent meshes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MeshVertex
{
	public Vector2 meshId;
	public readonly int vertexId;
	public readonly int dim;
	public MeshVertex(Vector2 meshId, int vertexId, int dim) {
		this.meshId = meshId;
		this.vertexId = vertexId;
		this.dim = dim;
	}
	
	public virtual MeshVertex NeighbourVertex(int xOffset, int yOffset) {
		int newVertexId = 0;
		Vector2 newMeshId = this.meshId;
		int rowNumber = vertexId / dim;
		int maxId = (rowNumber) * dim + dim-1;
		int minId = (rowNumber) * dim + 0;
		// With dim 4 and vertexId 7 (row ids 4 to 7), a yOffset of 1 exceeds maxId - vertexId = 0.
		// The index wraps to 4 and meshId.y rises by 1.
		if (yOffset > maxId - vertexId) {
			newVertexId = vertexId + yOffset-dim;
			newMeshId.y += 1;
		} else if (yOffset < minId - vertexId) {
			newVertexId = vertexId + yOffset+dim;
			newMeshId.y -= 1;
		} else {
			newVertexId = vertexId + yOffset;
		}
		// xOffset moves by whole rows, and the checks below wrap the index into the mesh at x-1 or
		// x+1.
		newVertexId += xOffset * dim;

		if (newVertexId < 0) {
			newVertexId += dim*dim;
			newMeshId.x -= 1;
		}

		if (newVertexId >= dim*dim) {
			newVertexId -= dim*dim;
			newMeshId.x += 1;
		}

		return new MeshVertex(newMeshId, newVertexId, dim);
	}
	public override string ToString ()
	{
		return string.Format ("{0}:{1}", meshId,vertexId);
	}
}
