/*
 * Road tile that, on Init, takes its half-size from the road mesh, rotates by a randomly chosen
 * allowed angle, moves ahead of the previous tile's end, and keeps only its two narrowest walls
 * enabled. Every frame it updates its occlusion objects and destroys itself once the car is far
 * enough past it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RoadTile : MonoBehaviour
{
	public List<float> VariantAngles = new List<float> { 0 };
	public bool IsStartedHide;
	public MeshFilter RoadMesh;
	public List<Renderer> Walls;
	Transform carTransform;
	Vector3 Size;
	public List<OcclisionVisible> OclOjbects = new List<OcclisionVisible>();

	void Start ()
	{
		Helper.NullCheck(RoadMesh);
		Helper.NullCheck(VariantAngles);
	}

	public void Init(Vector3 spawnPosition, Transform carTransform)
	{
		// Size holds the mesh's half-extents in world space, so it reflects the mesh's current
		// rotation and scale.
		Size = RoadMesh.gameObject.GetComponent<Renderer>().bounds.extents;
		this.carTransform = carTransform;

		// Rotation runs first so the mesh offset read in InitPosition is already rotated, and Size
		// must be set before InitPosition uses it.
		RandomRotate();
		InitPosition(spawnPosition);
		SetActiveColliders();
	}

	void SetActiveColliders()
	{
		// Sorted by half-width on x; indexes 0 and 1, the two narrowest walls, stay enabled.
		var walls = Walls.OrderBy(x => x.bounds.extents.x).ToList();
		for (var i = 0; i < walls.Count; i++) {
			if (i < 2) {
				walls[i].gameObject.SetActive(true);
			}
			else {
				walls[i].gameObject.SetActive(false);
			}
		}
	}

	public float GetDistanceToEnd(Vector3 position)
	{
		// Measures from the car's position to the tile's end point.
		return Vector3.Distance(carTransform.position, GetEndPosition());
	}

	public Vector3 GetEndPosition()
	{
		// Offsets every axis by the x half-extent: with Size.x = 25 and the mesh at (0,0,10), this
		// gives (25,25,35).
		return RoadMesh.transform.position + new Vector3(Size.x, Size.x, Size.x);
	}

	void InitPosition(Vector3 endRoadPosition)
	{
		// Mesh at (0,0,10), root at the origin, end z 100 and Size.x 25 give (0,0,-10), then
		// (0,0,-10), then a final position of (0,0,115).
		var currentStartPosition = transform.position - RoadMesh.transform.position;
		var newStartPosition = transform.position + currentStartPosition;
		var vectorToNextFront = new Vector3(0, 0, endRoadPosition.z + Size.x);
		transform.position = newStartPosition + vectorToNextFront;
	}

	void RandomRotate()
	{
		// Seeded from the clock ticks, so tiles created within the same tick choose the same
		// angle.
		var index = new System.Random((int)System.DateTime.Now.Ticks).Next(VariantAngles.Count);
		var coef = VariantAngles[index];
		transform.Rotate(new Vector3(0, coef, 0));
	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

	public void Update()
	{
		foreach (var occl in OclOjbects)
			occl.UpdateMe();

		if (carTransform != null) {
			// The tile is removed once its mesh lies more than twice its z half-extent behind the
			// car; with Size.z = 20, that is 40 units.
			if ((RoadMesh.transform.position - carTransform.position).z < Size.z * -2)
				Destroy();
		}
	}
}
