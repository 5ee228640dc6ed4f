/*
 * Twirl and Vortex are camera effects that each pass the base class's material and their own
 * angle, center and radius to ImageEffects.RenderDistortion every time the camera renders. They
 * differ only in their defaults and in Twirl's slider range.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode]
    [AddComponentMenu ("Image Effects/Displacement/Twirl")]
    public class Twirl : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.3f, 0.3f);
        /// <summary>
        /// Range limits only the inspector slider to 0–360, so code can still set any value.
        /// </summary>
        [Range(0.0f, 360.0f)]
        public float angle = 50.0f;
        public Vector2 center = new Vector2(0.5f, 0.5f);

        // Called by camera to apply image effect
        void OnRenderImage (RenderTexture source, RenderTexture destination)
        {
            ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
        }
    }

    [ExecuteInEditMode]
    [AddComponentMenu ("Image Effects/Displacement/Vortex")]
    public class Vortex : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.4f, 0.4f);
        public float angle = 50;
        public Vector2 center = new Vector2(0.5f, 0.5f);

        // Called by camera to apply image effect
        void OnRenderImage (RenderTexture source, RenderTexture destination)
        {
            ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
        }
    }
}
