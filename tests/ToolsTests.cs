/*
 * Runs the Tools scene and checks its helpers, each driven by clicking named buttons. These cover
 * city object setup flags, mesh batching, lightmap capture, shader and material swaps, the car and
 * road spawners, and a few small test scripts. Several flags act as one-shot switches: a click
 * does the work and the flag reads false afterwards. Scene state is read from the show text, which
 * lists each object's layer, material, occlusion and lightmap details, and from components found
 * through Play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolsTests
{
	static void Tools() => Play.Start("Tools");

	/// <summary>
	/// Spawned copies carry the (Clone) suffix.
	/// </summary>
	static GameObject[] Clones(string name) => Engine.SceneObjects.Where(g => g.name == name + "(Clone)").ToArray();

	[Fact]
	public void CityFlagsEachDoTheirWorkOnceAndReset()
	{
		Tools();
		var city = Play.Find<InitializeCityObjects>();
		Play.Do("click InitforIoc");
		// The second click checks that the flag resets rather than staying on.
		Play.Do("click InitforIoc");
		var show = Play.Do("show");
		Assert.False(city.InitforIoc);
		// A show line lists name, tag, layer, material with colour, occlusion size and box size,
		// and indentation marks children.
		Assert.Contains("building_01 #ioc layer CityObjects material Brick (1, 0, 0, 1) occlusion Big box (0.8, 1, 0.8)\n", show);
		Assert.Contains("tower_01 #ioc layer CityObjects material Glass (0, 0, 1, 1) occlusion Big box (0.6, 3, 0.6)\n", show);
		Assert.Contains("street_light_01 #ioc layer CityObjects material Wall (0.8, 0.8, 0.8, 1) occlusion Small box (0.04, 0.6, 0.04) box centre (0, 3, 0)\n", show);
		Assert.Contains("    wall_01 material Wall (0.8, 0.8, 0.8, 1)\n", show);
		Assert.Contains("  road layer Road material Road (0.3, 0.3, 0.3, 1)\n", show);

		Play.Do("click DisableIoc");
		Assert.False(city.DisableIoc);
		// DisableIoc removes the occlusion components and box colliders added above.
		Assert.Empty(city.GetComponentsInChildren<OcclisionVisible>());
		Assert.Empty(city.GetComponentsInChildren<BoxCollider>());

		Play.Do("click InitForStaticBathing");
		Play.Do("click InitForStaticBathing");
		Assert.False(city.InitForStaticBathing);
		// Two clicks leave DynamicBatching on these four objects, in this order.
		Assert.Equal(new[] { "building_01", "tower_01", "street_light_01", "road" }, city.GetComponentsInChildren<DynamicBatching>().Select(d => d.name));
	}

	[Fact]
	public void BatchingMergesTheMeshesSharingItsMaterialsAndHidesThem()
	{
		Tools();
		Play.Do("click InitForStaticBathing");
		var show = Play.Do("show");
		// Meshes sharing a material merge into one, so building_02 and wall_01 no longer show.
		Assert.Contains("building_01 material Brick (Instance) (1, 0, 0, 1) batched 2 meshes", show);
		Assert.Contains("street_light_01 material Wall (Instance) (0.8, 0.8, 0.8, 1) batched 2 meshes", show);
		Assert.Contains("tower_01 material Glass (Instance) (0, 0, 1, 1) batched 1 meshes", show);
		Assert.DoesNotContain("building_02", show);
		Assert.DoesNotContain("wall_01", show);
		var building = Play.Named("building_01");
		// The merged mesh sits at the origin, and its bounds from -14 to 14 on x span both
		// buildings.
		Assert.Equal(Vector3.zero, building.transform.position);
		var bounds = building.GetComponent<MeshFilter>().sharedMesh.bounds;
		Assert.Equal(new Vector3(-14, 0, -4), bounds.min);
		Assert.Equal(new Vector3(14, 10, 4), bounds.max);
	}

	[Fact]
	public void LightmapsComeBackAfterTheSceneOnesOnlyWhenCaptured()
	{
		Tools();
		// lit_b is marked as unlit with index -1.
		Play.Named("lit_b").GetComponent<MeshRenderer>().lightmapIndex = -1;
		Play.Do("click CopyLightmapped");
		Play.Do("click FillLightmapData");
		Assert.False(Play.Find<LightMapData>().FillData);
		// Only the copy made after FillLightmapData has its index moved, from 0 to 2; -1 stays -1.
		Play.Do("click CopyLightmapped");
		var copies = Clones("Lightmapped").Select(c => c.GetComponentsInChildren<MeshRenderer>().Select(r => r.lightmapIndex)).ToArray();
		Assert.Equal(new[] { 0, -1 }, copies[0]);
		Assert.Equal(new[] { 2, -1 }, copies[1]);
		Assert.Equal(2, LightmapSettings.lightmaps.Length);
	}

	[Fact]
	public void ShaderChangerSwapsTileMaterialsByNameAndSetsCarLods()
	{
		Tools();
		Play.Do("click Tiles3");
		Play.Do("click Cars3");
		Play.Do("click ChangeShadersOnCity");
		Play.Do("click ChangeMaterialCar");
		Play.Do("click CarMaterial1");
		Play.Do("click ChangeMaterialCar");
		var tiles = Clones("Tile1").SelectMany(t => t.GetComponentsInChildren<MeshRenderer>()).Select(r => r.sharedMaterial).ToList();
		Assert.Equal(new[] { "Building", "Road", "Wall" }, tiles.Select(m => m.name).Distinct().OrderBy(n => n));
		Assert.All(tiles, m => Assert.Equal("Mobile/Bumped Diffuse", m.shader.name));
		var cars = Clones("Truck").SelectMany(c => c.GetComponentsInChildren<Renderer>()).ToList();
		// Three trucks give 15 renderers, all using LodB after CarMaterial1 is picked.
		Assert.Equal(15, cars.Count);
		Assert.All(cars, r => Assert.Equal("LodB", r.sharedMaterial.name));
	}

	[Fact]
	public void CarSpawnerKeepsCountStoppedCarsAddingOrRemovingOneAFrame()
	{
		Tools();
		Play.Do("click Cars3");
		Play.Do("run 0.5");
		// Cars3 spawns three stopped trucks 20 apart, starting at z 10.
		Assert.Equal(new[] { 10f, 30f, 50f }, Clones("Truck").Select(c => c.transform.position.z));
		Assert.Contains("Truck(Clone) @(0, 0, 30) speed 0 km/h", Play.Do("show"));
		Play.Do("click CarPrefab1");
		// The count is passed as text; lowering it to 1 removes one truck per frame, so one frame
		// leaves 2.
		Play.Find<CarSpawnerTest>().CountChanged("1");
		Engine.Frame();
		Assert.Equal(2, Clones("Truck").Length);
		// Cars0 clears them, and Cars3 then spawns the chosen prefab, Van.
		Play.Do("click Cars0");
		Play.Do("click Cars3");
		Assert.Empty(Clones("Truck"));
		Assert.Equal(3, Clones("Van").Length);
	}

	[Fact]
	public void RoadSpawnerChainsCountTilesAndRemovesTheNewestFirst()
	{
		Tools();
		Play.Do("click Tiles3");
		// Tiles chain 50 apart, centred at 25, 75 and 125.
		Assert.Equal(new[] { 25f, 75f, 125f }, Clones("Tile1").Select(t => t.transform.position.z));
		Play.Do("click TilePrefab1");
		Play.Do("click Tiles1");
		// Dropping to one removes the newest tiles first; raising to three adds Tile2 after the
		// remaining Tile1.
		Play.Do("click Tiles3");
		Assert.Equal(new[] { 25f }, Clones("Tile1").Select(t => t.transform.position.z));
		Assert.Equal(new[] { 75f, 125f }, Clones("Tile2").Select(t => t.transform.position.z));
		// With 180 allowed as a variant angle, at least one Tile2 turns past 90 degrees after the
		// text change and a second of play.
		Play.Find<RoadManagerTest>().Tiles[1].GetComponent<RoadTile>().VariantAngles.Add(180);
		Play.Find<RoadManagerTest>().Text_Changed("30");
		Play.Do("run 1");
		Assert.Contains(Clones("Tile2"), t => t.transform.eulerAngles.y > 90);
	}

	[Fact]
	public void TestMovesItsObjectForwardFiftyASecond()
	{
		Tools();
		var mover = Play.Named("Mover").transform;
		var (z, time) = (mover.position.z, Time.time);
		Play.Do("run 0.5");
		// Distance moved equals 50 times the elapsed game time, to 2 places, and only along z.
		Assert.Equal(50 * (Time.time - time), mover.position.z - z, 2);
		Assert.Equal(new Vector3(0, 0, mover.position.z), mover.position);
	}

	[Fact]
	public void Test2RemovesOneOcclusionAClick()
	{
		Tools();
		Play.Do("click RemoveOneOcclision");
		// One click removes one OcclisionVisible, leaving a Big one; the second click leaves none.
		Assert.Contains("Marker @(20, 0, -60) material Brick (1, 0, 0, 1) occlusion Big\n", Play.Do("show"));
		Play.Do("click RemoveOneOcclision");
		Assert.Empty(Play.Named("Marker").GetComponents<OcclisionVisible>());
	}

	[Fact]
	public void TestUiRaisesTestEvent()
	{
		Tools();
		Play.Do("click Rase");
		// The text shows the raised event and its flag, False and then True.
		Assert.Contains("TestEventText \"TestEvent ftw False\"", Play.Do("show"));
		Play.Do("click RaseEnable");
		Assert.Contains("TestEventText \"TestEvent ftw True\"", Play.Do("show"));
	}

	[Fact]
	public void RotateTurnsTheCameraNinetyDegreesAClick()
	{
		Tools();
		Play.Do("click RotateCamera");
		Play.Do("click RotateCamera");
		var camera = Play.Find<CameraController>();
		// Two clicks of 90 give 180 about y.
		Assert.Equal(new Vector3(0, 180, 0), camera.CameraRotation);
		Assert.Equal(Quaternion.Euler(0, 180, 0), camera.transform.rotation);
	}

	[Fact]
	public void DisableCastShadowTurnsTheLightmappedShadowsOffOnce()
	{
		Tools();
		// No object lists shadows before the click; after it both lightmapped objects show shadows
		// off and the flag resets.
		Assert.DoesNotContain("shadows", Play.Do("show"));
		Play.Do("click DisableCastShadow");
		Assert.False(Play.Find<LightMapData>().DisableCastShadow);
		var show = Play.Do("show");
		Assert.Contains("  lit_a material Brick (1, 0, 0, 1) lightmap 0 (0, 0, 0, 0) shadows off\n", show);
		Assert.Contains("  lit_b material Brick (1, 0, 0, 1) lightmap 1 (0, 0, 0, 0) shadows off\n", show);
	}
}
