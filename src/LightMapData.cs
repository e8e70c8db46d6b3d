/*
 * Records each child renderer's lightmap index and scale-offset in the editor. At Awake it appends
 * its own lightmap textures after those already in the scene and points the recorded renderers at
 * the shifted slots. FillData and DisableCastShadow are one-shot inspector flags. They are handled
 * in OnDrawGizmos, which the editor calls while gizmos are drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LightMapData : MonoBehaviour
{
    public bool FillData = false;
    public bool DisableCastShadow = false;

    [Serializable]
    struct RendererInfo
    {
        public Renderer renderer;
        public int      lightmapIndex;
        public Vector4  lightmapOffsetScale;
    }

    [SerializeField] private RendererInfo[] J_renderer;
    /// <summary>
    /// FillData leaves this array untouched. A saved index k is read as J_Lightmap[k], so its order
    /// must match the indices recorded in J_renderer.
    /// </summary>
    [SerializeField] private Texture2D[] J_Lightmap;


    private void OnDrawGizmos()
    {
        if (FillData)
        { 
            var components = GetComponentsInChildren<MeshRenderer>().ToList();
            var rendererInfo = new List<RendererInfo>();

            foreach (var ch in components)
            {
                var info = new RendererInfo();
                // Normally returns the same MeshRenderer, stored under the base Renderer type.
                info.renderer = ch.gameObject.GetComponent<Renderer>();
                info.lightmapOffsetScale = ch.lightmapScaleOffset;
                info.lightmapIndex = ch.lightmapIndex;

                rendererInfo.Add(info);
            }

            J_renderer = rendererInfo.ToArray();
            FillData = false;
        }

        if (DisableCastShadow)
        {
            DisableCastShadow = false;

            var components = GetComponentsInChildren<MeshRenderer>().ToList();

            foreach (var ch in components)
            {
                // Turns off both casting and receiving shadows on every child mesh renderer.
                ch.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                ch.receiveShadows = false;
            }
        }
    }

    void Awake()
    {
        // With nothing recorded, the scene's lightmaps are left as they are.
        if (J_renderer == null || J_renderer.Length == 0)
        {
            return;
        }

        var lightmaps = LightmapSettings.lightmaps;
        // Example: 3 scene lightmaps plus 2 own textures give 5 slots, with ours placed at 3 and
        // 4.
        var copyLightMaps = new LightmapData[lightmaps.Length + J_Lightmap.Length];
        lightmaps.CopyTo(copyLightMaps, 0);

        for (int i = 0; i < J_Lightmap.Length; i++)
        {
            copyLightMaps[i + lightmaps.Length] = new LightmapData();
            copyLightMaps[i + lightmaps.Length].lightmapColor = J_Lightmap[i];
        }

        // The offset is the old count, so a saved index 0 becomes 3 in the example above.
        ApplyLights(J_renderer, lightmaps.Length);
        // The expanded array takes effect only once it is assigned back to LightmapSettings.
        LightmapSettings.lightmaps = copyLightMaps;
    }

    static void ApplyLights(RendererInfo[] infos, int lightmapOffsetIndex)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            RendererInfo info = infos[i];
            // A renderer saved without a lightmap (-1) stays without one.
            info.renderer.lightmapIndex = info.lightmapIndex < 0 ? info.lightmapIndex : info.lightmapIndex + lightmapOffsetIndex;
            info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
        }
    }
}
