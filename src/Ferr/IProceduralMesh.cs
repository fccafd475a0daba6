/*
 * Exposes Mesh, MeshFilter, and Build, flagged for a full build.
 */
using UnityEngine;

namespace Ferr
{
	public interface IProceduralMesh
	{
		Mesh MeshData { get; }
        MeshFilter MeshFilter { get; }

		void Build(bool aFullBuild);
	}
}
