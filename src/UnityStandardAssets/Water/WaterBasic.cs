/*
 * Scrolls the waves on a water material every frame, in the editor too. It derives an offset from
 * time, wave speed and scale, wraps each component into [0, 1), and writes the result to
 * _WaveOffset.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour {
	
        // Update is called once per frame
        void Update() {
            Renderer renderer = GetComponent<Renderer> ();
            if (!renderer)
                return;
            // The shared material is edited, so every renderer using it scrolls together.
            Material mat = renderer.sharedMaterial;
            if (!mat)
                return;

            Vector4 waveSpeed = mat.GetVector ("WaveSpeed");
            float waveScale = mat.GetFloat ("_WaveScale");

            float t = Time.time/20.0f;
            Vector4 offsetClouds = waveSpeed *(t*waveScale);

            // For example, at 40 s t is 2; with WaveSpeed.x 0.7 and _WaveScale 1, x is 1.4, which
            // wraps to 0.4.
            Vector4 offset = new Vector4( Mathf.Repeat(offsetClouds.x, 1.0f), Mathf.Repeat(offsetClouds.y, 1.0f), Mathf.Repeat(offsetClouds.z, 1.0f), Mathf.Repeat(offsetClouds.w, 1.0f) );
            mat.SetVector ("_WaveOffset", offset);
        }
    }
}
