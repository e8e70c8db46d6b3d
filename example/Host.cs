// The host: starts the game on the engine stand-in and carries out the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	public const string Help = "commands: run S | click NAME | key KEY S | touch X Y DX DY S | mouse X Y DX S | gui LABEL | guitext OLD NEW | ad finished|skipped|failed|notready | show | quit";

	/// <summary>A new game: the scenes and assets registered, the first scene loaded and its first frames run, as in the player.</summary>
	public static void Start(string scene = "Garage")
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.NewGame();
		Scenes.Register();
		Engine.Load(scene);
		for (int i = 0; i < 10; i++)
			Engine.Run(0);
	}

	public static string Execute(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		var rest = string.Join(" ", words.Skip(1));
		float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		try
		{
			switch (words[0])
			{
				case "run":
					Engine.Run(F(1));
					return "";
				case "click":
					var target = Clickable(rest);
					if (target == null)
						return $"nothing to click named '{rest}'";
					PointerEventData.Click(target);
					Engine.Run(0.1f);
					return "";
				case "key":
					var key = Enum.Parse<KeyCode>(words[1], true);
					Input.SetKey(key, true);
					Engine.Run(F(2));
					Input.SetKey(key, false);
					Engine.Frame();
					return "";
				case "touch":
					var position = new Vector2(F(1), F(2));
					var delta = new Vector2(F(3), F(4));
					var phase = TouchPhase.Began;
					Engine.Run(F(5), () =>
					{
						Input.SetTouches(new Touch { position = position, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : delta, phase = phase });
						position += delta;
						phase = delta.magnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
					});
					Input.SetTouches(new Touch { position = position, phase = TouchPhase.Ended });
					Engine.Frame();
					Input.SetTouches();
					return "";
				case "mouse":
					var mouse = new Vector3(F(1), F(2), 0);
					Engine.Run(F(4), () =>
					{
						Input.SetMouse(mouse, true);
						mouse.x += F(3);
					});
					Input.SetMouse(mouse, false);
					return "";
				case "gui":
					GUI.Press(rest);
					Engine.Run(0.1f);
					return "";
				case "guitext":
					GUI.Type(words[1], string.Join(" ", words.Skip(2)));
					Engine.Run(0.1f);
					return "";
				case "ad":
					Advertisement.Ready = words[1] != "notready";
					Advertisement.Result = words[1] == "notready" ? Advertisement.Result : Enum.Parse<ShowResult>(words[1], true);
					return "";
				case "show":
					return Show();
				case "quit":
					Engine.Quit();
					return "bye";
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
		}
		return Help;
	}

	/// <summary>An active object that takes clicks, by its name or by a text it shows.</summary>
	static GameObject Clickable(string name)
	{
		var clickable = Engine.SceneObjects.Where(g => g.activeInHierarchy && (g.GetComponent<IPointerClickHandler>() != null || g.GetComponent<IPointerDownHandler>() != null)).ToList();
		return clickable.FirstOrDefault(g => g.name.Equals(name, StringComparison.OrdinalIgnoreCase))
			?? clickable.FirstOrDefault(g => g.GetComponentsInChildren<Text>().Any(t => t.enabled && t.text.Equals(name, StringComparison.OrdinalIgnoreCase)));
	}

	public static string Show()
	{
		var s = new StringBuilder($"scene {Engine.ActiveScene}, time scale {Time.timeScale:0.#####}\n");
		var loader = GameObject.FindGameObjectWithTag("CommonServices")?.GetComponent<CommonDataLoader>();
		if (loader != null)
		{
			var p = loader.PlayerData;
			s.AppendLine($"player: coins {p.Coins}, car {p.CurrentCar}, race index {p.RaceIndex}, controls {(p.ControllerType == ControllerType.Steering ? "Steering" : "Swipe")}");
			s.AppendLine("bought: " + string.Join(", ", p.BoughtCars.Select(c => $"{c.Key} [{string.Join(" ", c.Value)}]")) + "; colours: " + string.Join(", ", p.CarColors.Select(c => $"{c.Key}={c.Value}")));
			foreach (var task in p.TasksData?.Tasks ?? new List<TaskBase>())
				s.AppendLine($"task: {task.GetDescription(loader)} (reward {task.Reward}{(task.IsFinished ? ", finished" : "")})");
		}
		var race = GameObject.FindGameObjectWithTag("RaceServices")?.GetComponent<RacesHandler>();
		if (race != null)
			s.AppendLine($"race: {race.GameState}, player {(race.PlayerState == PlayerState.Play ? "racing" : race.PlayerState.ToString())}, time left {race.GetTimeLeft():m\\:ss}, distance left {race.GetLeftDistance():0}");
		if (GUI.Drawn.Any())
			s.AppendLine("gui: " + string.Join(" ", GUI.Drawn));
		var lines = new List<string>();
		foreach (var root in Engine.SceneObjects.Where(g => g.transform.parent == null && g.activeInHierarchy))
			Print(root, 0, lines);
		for (int i = 0; i < lines.Count; i++)
		{
			int same = lines.Skip(i).TakeWhile(l => l == lines[i]).Count();
			s.AppendLine(same > 1 ? $"{lines[i]} x{same}" : lines[i]);
			i += same - 1;
		}
		return s.ToString().TrimEnd();
	}

	static void Print(GameObject g, int depth, List<string> lines)
	{
		bool clone = g.name.EndsWith("(Clone)");
		var s = new StringBuilder(new string(' ', depth * 2) + g.name);
		if (depth == 0 && !(g.transform is RectTransform))
			s.Append($" @({g.transform.position.x:0.#}, {g.transform.position.y:0.#}, {g.transform.position.z:0.#})");
		var turn = g.transform is RectTransform ? g.transform.eulerAngles.z : depth == 0 && g.GetComponent<CameraController>() == null ? g.transform.eulerAngles.y : 0;
		if (Mathf.Abs(turn - 180) < 179.5f)
			s.Append($" rotation {(g.transform is RectTransform ? "z" : "y")} {(turn > 180.5f ? turn - 360 : turn):0}");
		var body = g.GetComponent<Rigidbody>();
		if (body != null && !body.isKinematic)
			s.Append($" speed {body.velocity.magnitude * 3.6f:0} km/h");
		if (g.tag != "Untagged" && !clone)
			s.Append(" #" + g.tag);
		if (g.layer != 0 && !clone)
			s.Append(" layer " + LayerMask.LayerToName(g.layer));
		var parts = clone ? g.GetComponentsInChildren<Component>() : g.GetComponents<Component>();
		foreach (var text in parts.OfType<Text>().Where(t => t.enabled))
			s.Append($" \"{text.text}\"");
		foreach (var image in parts.OfType<Image>().Where(i => i.enabled && (!clone || i.sprite != null)))
			s.Append(" image" + (image.sprite != null ? " " + image.sprite.name : "") + (image.color.r + image.color.g + image.color.b < 3 && !clone ? " " + image.color : ""));
		foreach (var slider in parts.OfType<Slider>())
			s.Append($" slider {slider.value:0.##}");
		foreach (var animator in parts.OfType<Animator>().Where(a => a.Bools.Any()))
			s.Append(" {" + string.Join(" ", animator.Bools.Select(b => $"{b.Key}={b.Value}")) + "}");
		foreach (var audio in parts.OfType<AudioSource>().Where(a => a.isPlaying))
			s.Append(" playing " + audio.clip.name);
		var renderer = parts.OfType<Renderer>().FirstOrDefault();
		if (renderer != null && renderer.sharedMaterial != null)
			s.Append($" material {renderer.sharedMaterial.name}{(renderer.sharedMaterial.shader?.name == "Standard" ? "" : "/" + renderer.sharedMaterial.shader?.name)} {renderer.sharedMaterial.color}{(renderer.enabled ? "" : " hidden")}{(renderer.lightmapIndex >= 0 ? $" lightmap {renderer.lightmapIndex} {renderer.lightmapScaleOffset}" : "")}");
		if (renderer != null && (renderer.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.Off || !renderer.receiveShadows))
			s.Append(" shadows " + (renderer.receiveShadows ? "not cast" : renderer.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.Off ? "off" : "not received"));
		if (!clone)
		{
			foreach (var occlusion in parts.OfType<OcclisionVisible>())
				s.Append(" occlusion " + occlusion.ObjectType);
			foreach (var box in parts.OfType<BoxCollider>())
				s.Append(" box " + box.size);
			foreach (var box in parts.OfType<BoxCollider>().Where(b => b.center != Vector3.zero))
				s.Append(" box centre " + box.center);
			foreach (var camera in parts.OfType<CameraController>())
				s.Append(" rotation " + g.transform.eulerAngles);
			var mesh = g.GetComponent<MeshFilter>()?.sharedMesh;
			if (g.GetComponent<DynamicBatching>() != null && mesh != null)
				s.Append($" batched {mesh.vertices.Length / 8} meshes");
		}
		if (g.GetComponents<Component>().Any(c => c is IPointerClickHandler || c is IPointerDownHandler))
			s.Append(" [click]");
		lines.Add(s.ToString());
		if (!clone)
			foreach (var child in Enumerable.Range(0, g.transform.childCount).Select(g.transform.GetChild).Where(c => c.gameObject.activeSelf))
				Print(child.gameObject, depth + 1, lines);
	}
}
