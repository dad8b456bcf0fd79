/*
 * Turns a mesh inside out by reversing its triangle index list, which flips each triangle's
 * winding, then replaces all colliders with one MeshCollider.
 */
using System.Linq;
using UnityEngine;

namespace tactical.misc {
	public class InvertMeshNormals : MonoBehaviour {
		public void Execute() {
			RemoveCurrentColliders();
			InvertMesh();
			gameObject.AddComponent<MeshCollider>();
		}

		private void RemoveCurrentColliders() {
			Collider[] colliders = GetComponents<Collider>();
			for ( int i = 0; i < colliders.Length; i++ ) {
				DestroyImmediate( colliders[i] );
			}
		}

		private void InvertMesh() {
			var mesh = GetComponent<MeshFilter>().mesh;
			mesh.triangles = mesh.triangles.Reverse().ToArray();
		}
	}
}
