/*
 * Stand-ins for Unity's Standard Assets image effects and the post-processing package. There is
 * no renderer: ImageEffectBase makes its material from its shader, RenderDistortion sets the
 * distortion's values on the material (the blit itself draws nothing), and Blur and
 * ColorCorrectionCurves are behaviours with no more than `enabled`.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        Material effectMaterial;

        public Material material => effectMaterial ?? (effectMaterial = new Material(shader) { hideFlags = HideFlags.DontSave });
    }

    public class ImageEffects
    {
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        }
    }

    public class Blur : MonoBehaviour { }

    public class ColorCorrectionCurves : MonoBehaviour { }
}

namespace UnityEngine.PostProcessing
{
    /// <summary>Only named by tutorialManager's using.</summary>
    public class PostProcessingBehaviour : MonoBehaviour { }
}
