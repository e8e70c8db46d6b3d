/*
 * Merges, at start, every mesh under the same root whose materials match this object's into one
 * new mesh on this object. The source objects are then deactivated. Vertices are baked with each
 * source's world matrix, so this object's transform is reset to origin, no rotation and unit
 * scale.
 */
using System.Linq;
using UnityEngine;

public class DynamicBatching : MonoBehaviour
{
	private void Start()
	{
		var root = transform.parent;
		var meshFilters = transform.root.GetComponentsInChildren<MeshFilter>().ToList()
			.Where(x => InitializeCityObjects.EqualMat(x.GetComponent<MeshRenderer>().materials, GetComponent<MeshRenderer>().materials)).ToList().ConvertAll(x => x.GetComponent<MeshFilter>())
			.ToArray();
		var combine = new CombineInstance[meshFilters.Length];
		
		for (int i = 0; i < meshFilters.Length; i++)
		{
			meshFilters[i].transform.parent = transform;
		}
		transform.parent = null;
		for (int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			meshFilters[i].gameObject.SetActive(false);
		}

		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		// Undoes the deactivation that this object received as one of its own sources.
		transform.gameObject.SetActive(true);
		transform.position = Vector3.zero;
		transform.rotation = new Quaternion();
		transform.localScale = Vector3.one;
		transform.parent = root;
	}
}
