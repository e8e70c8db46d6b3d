// Stand-ins for two outside packages: the ads service (plays no video; ready once initialised, it
// reports on the next frame the result the host chose) and the spline plug-in's cursor (moves its
// object along a closed path of points).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		/// <summary>For the host: whether ads are ready, and what a shown ad answers.</summary>
		public static bool Ready { get; set; } = true;
		public static ShowResult Result { get; set; } = ShowResult.Finished;

		public static void Initialize(string gameId, bool testMode) => isInitialized = true;
		public static bool IsReady(string placementId) => isInitialized && Ready;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			var result = Result;
			Engine.Later(() => showOptions?.resultCallback?.Invoke(result));
		}

		internal static void Reset()
		{
			isInitialized = false;
			Ready = true;
			Result = ShowResult.Finished;
		}
	}
}

namespace BansheeGz.BGSpline.Curve
{
	// The game imports this namespace and uses nothing from it.
	internal class BGCurve { }
}

namespace BansheeGz.BGSpline.Components
{
	using UnityEngine;

	public class BGCcCursor : MonoBehaviour
	{
		public List<Vector3> Points;
		[SerializeField]
		float ratio;

		/// <summary>0..1 along the closed path through Points; setting it moves this object there.</summary>
		public float DistanceRatio
		{
			get => ratio;
			set
			{
				ratio = value;
				var lengths = new List<float>();
				for (int i = 0; i < Points.Count; i++)
					lengths.Add(Vector3.Distance(Points[i], Points[(i + 1) % Points.Count]));
				var left = Mathf.Clamp(value, 0, 1) * lengths.Sum();
				for (int i = 0; i < Points.Count; i++, left -= lengths[i - 1])
					if (left <= lengths[i] || i == Points.Count - 1)
					{
						var from = Points[i];
						transform.position = from + (Points[(i + 1) % Points.Count] - from) * (lengths[i] > 0 ? Mathf.Clamp(left / lengths[i], 0, 1) : 0);
						return;
					}
			}
		}
	}
}
