/*
 * Runtime tools that swap materials on road-tile meshes and on car LOD components.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ShaderChanger : MonoBehaviour
{
	public List<Material> Materials;
	public List<Material> Cars; 
	int materialCarIndex;

	void Start()
	{
		Debug.Log("Tree (Instance)".Contains("Tree"));
	}

	public void ChangeShadersOnCity()
	{
		var shader = Shader.Find("Mobile/Bumped Diffuse");
		// Keeps only renderers whose root object has a RoadTile.
		var meshs = FindObjectsOfType<MeshRenderer>()
			.ToList()
			.Where(x => x.transform.root.GetComponent<RoadTile>() != null);
		
		foreach (var mesh in meshs)
		{
			// The materials getter returns an array of copies, so the edited array has to be
			// assigned back.
			var mats = mesh.materials;
			for(int i = 0; i < mesh.materials.Count(); i++)
			{
				// Finds the first replacement whose name is contained in the current material's
				// name, which matches instance names such as "Road (Instance)"; with no match the
				// slot becomes null.
				mats[i] = Materials.Find(x=>mats[i].name.Contains(x.name));
			}
			mesh.materials = mats;
		}

	}

	public void ChangeMaterialIndex(string index)
	{
		int value;
		// Input that doesn't parse or is outside 0..Cars.Count-1 leaves the current index
		// unchanged.
		if (int.TryParse(index, out value) && value >= 0 && value < Cars.Count)
			materialCarIndex = value;
	}

	public void ChangeMaterialCar()
	{
		var cars = FindObjectsOfType<CarLod>().ToList();
		foreach (var car in cars)
		{
			// Every CarLod in the scene receives the same material.
			car.LodMaterial = Cars[materialCarIndex];
		}
	}
}
