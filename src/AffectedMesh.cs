/*
 * Pairs a T_Mesh with the set of explosion positions that touch it. Two instances are equal when
 * their meshes report the same GetMeshID, so hash-based collections treat entries for the same
 * mesh as one. Positions can be added in bulk and are read back as a copy.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AffectedMesh
{
	private readonly T_Mesh mesh;
	private readonly HashSet<Vector3> explosions;
	
	public AffectedMesh (T_Mesh mesh)
	{
		this.mesh = mesh;
		explosions = new HashSet<Vector3>();
	}
	public AffectedMesh (T_Mesh mesh, Vector3 explosion) {
		this.mesh = mesh;
		explosions = new HashSet<Vector3>();
		explosions.Add(explosion);
	}
	public override bool Equals (object item)
	{
		// The same instance returns true at once; any other object that is not an AffectedMesh,
		// null included, is unequal.
		if (base.Equals (item))
			return true;
		if (!(item is AffectedMesh))
			return false;
		AffectedMesh obj = item as AffectedMesh;
		return this.mesh.GetMeshID () == obj.mesh.GetMeshID ();
	}
	public override int GetHashCode ()
	{
		// Hashes the same ID that Equals compares, so equal instances share a hash.
		return this.mesh.GetMeshID ().GetHashCode ();
	}
	public virtual T_Mesh GetMesh ()
	{
		return this.mesh;
	}
	public virtual void AddExplosions(HashSet<Vector3> explosions) {
		foreach (Vector3 vec in explosions) {
			if (!ContainsExplosion(vec)) {
				this.explosions.Add(vec);
			}
		}
	}
	public virtual bool ContainsExplosions() {
		return explosions.Count > 0;
	}
	public virtual bool ContainsExplosion (Vector3 explosion) {
		foreach (Vector3 vec in explosions) {
			if (vec.Equals(explosion)) {
				return true;
			}
		}
		return false;
	}
	public virtual HashSet<Vector3> GetExplosions() {
		// A new set is returned, so callers cannot change this instance's explosions through it.
		return new HashSet<Vector3>(explosions);
	}
}
