/*
 * Builds and caches meshes in which each triangle collapses to one point on a
 * totalWidth-by-totalHeight grid spread over clip space from -1 to 1. GetMeshes is the entry
 * point. It reuses the shared cache while every mesh still exists and the grid is unchanged.
 * Otherwise it destroys the cached meshes, splits the cells into chunks and has GetMesh build one
 * mesh per chunk. Cleanup destroys the cached meshes and clears the cache.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    internal class Triangles {
        private static Mesh[] meshes = null;
        private static int currentTris = 0;
        private static int currentWidth = 0;

        private static bool HasMeshes() {
            if (meshes==null)
                return false;

            for (int i = 0; i < meshes.Length; i++) {
                if (null == meshes[i]) {
                    return false;
                }
            }
            return true;
        }

        private static void Cleanup() {
            if (meshes==null)
                return;

            for (int i = 0; i < meshes.Length; i++) {
                if (null != meshes[i]) {
                    GameObject.DestroyImmediate(meshes[i]);
                    meshes[i] = null;
                }
            }
            meshes = null;
        }

        private static Mesh[] GetMeshes(int totalWidth, int totalHeight) {
            if (HasMeshes() && currentTris==(totalWidth*totalHeight) && currentWidth==totalWidth)
                return meshes;

            Cleanup();

            // 21666 triangles with three unshared vertices each give 64998 vertices, below the
            // 65535 a 16-bit index buffer can address.
            int maxTrisPerMesh = 21666;
            int totalTris = totalWidth*totalHeight;

            currentTris = totalTris;
            currentWidth = totalWidth;

            // For example, 200x150 gives 30000 cells, which makes two meshes of 21666 and 8334
            // triangles.
            int meshCount = Mathf.CeilToInt((1.0f*totalTris)/(1.0f*maxTrisPerMesh));

            meshes = new Mesh[meshCount];

            int tris = 0;
            int i = 0;
            for (tris = 0; tris < totalTris; tris += maxTrisPerMesh) {
                int trisInThisMesh = Mathf.FloorToInt(Mathf.Clamp(totalTris-tris, 0, maxTrisPerMesh));
                meshes[i] = GetMesh(trisInThisMesh, tris, totalWidth, totalHeight);
                i++;
            }
            return meshes;
        }

        private static Mesh GetMesh(int triCount, int triOffset, int totalWidth, int totalHeight) {
            Mesh mesh = new Mesh();
            // DontSave keeps the mesh out of scene saving, so it stays alive until it is
            // destroyed, as Cleanup does.
            mesh.hideFlags = HideFlags.DontSave;

            Vector3[] vertices = new Vector3[triCount*3];
            Vector2[] uvs = new Vector2[triCount*3];
            Vector2[] uv1s = new Vector2[triCount*3];
            int[] indices = new int[triCount*3];

            for ( int i = 0; i < triCount; i++) {
                int i3 = i*3;
                int index = triOffset+i;

                // Indices run row by row: with width 4, index 6 gives x 0.5 and y 1/totalHeight.
                float x = Mathf.Floor(index%totalWidth)/(totalWidth);
                float y = Mathf.Floor(index/totalWidth)/(totalHeight);

                Vector3 pos = new Vector3(x*2-1, y*2-1, 1.0f);
                vertices[i3+0] = pos;
                vertices[i3+1] = pos;
                vertices[i3+2] = pos;

                // All three corners share one position, so these uvs are what tell them apart,
                // while uv2 carries the cell's grid coordinate.
                uvs[i3+0] = new Vector2(0.0f, 0.0f);
                uvs[i3+1] = new Vector2(1.0f, 0.0f);
                uvs[i3+2] = new Vector2(0.0f, 1.0f);

                uv1s[i3+0] = new Vector2(x, y);
                uv1s[i3+1] = new Vector2(x, y);
                uv1s[i3+2] = new Vector2(x, y);

                indices[i3+0] = i3+0;
                indices[i3+1] = i3+1;
                indices[i3+2] = i3+2;
            }
            mesh.vertices = vertices;
            mesh.triangles = indices;
            mesh.uv = uvs;
            mesh.uv2 = uv1s;
            return mesh;
        }
    }
}
