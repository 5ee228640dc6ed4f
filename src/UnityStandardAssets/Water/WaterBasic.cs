/*
 * Every frame, in the editor too, scales time by the material's _WaveScale and multiplies it by
 * the four WaveSpeed components. The results are wrapped into [0,1) and written to _WaveOffset on
 * the shared material, so every renderer using that material moves together.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterBasic : MonoBehaviour
    {

        private void Update()
        {
            var r = GetComponent<Renderer>();
            if (!r)
            {
                return;
            }
            var sharedMaterial = r.sharedMaterial;
            if (!sharedMaterial)
            {
                return;
            }

        
            var v = sharedMaterial.GetVector("WaveSpeed");
            var scale = sharedMaterial.GetFloat("_WaveScale");

            var t = (Time.time/20)*scale;

            // For example, a speed of 2 at t 0.7 gives 1.4, which is stored as 0.4.
            var offsetClamped = new Vector4(Mathf.Repeat((v.x*t), 1), Mathf.Repeat(v.y*t, 1), Mathf.Repeat(v.z*t, 1), Mathf.Repeat(v.w*t, 1));
            sharedMaterial.SetVector("_WaveOffset", offsetClamped);
        }
    }
}
