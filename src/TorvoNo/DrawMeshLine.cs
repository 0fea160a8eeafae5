using UnityEngine;

namespace TorvoNo
{
    /// <summary>
    /// Draws a line as a tube mesh of a given radius between two points.
    /// </summary>
    public class DrawMeshLine
    {
        private const int Sides = 8;

        /// <summary>
        /// Makes a child of parent holding the tube from start to end in that material.
        /// </summary>
        public static GameObject Draw(Transform parent, Vector3 start, Vector3 end, Material material, float radius)
        {
            GameObject go = new GameObject("MeshLine");
            go.transform.SetParent(parent, false);
            MeshFilter filter = go.AddComponent<MeshFilter>();
            filter.mesh = new Mesh();
            filter.mesh.triangles = Triangles();
            go.AddComponent<MeshRenderer>().sharedMaterial = material;
            UpdateVertices(go, start, end, radius);
            return go;
        }

        /// <summary>
        /// Moves the tube that Draw made to new ends.
        /// </summary>
        public static void UpdateVertices(GameObject obj, Vector3 start, Vector3 end, float radius)
        {
            if (null == obj)
            {
                return;
            }
            MeshFilter filter = obj.GetComponent<MeshFilter>();
            if (null == filter || null == filter.mesh)
            {
                return;
            }
            Vector3 dir = (end - start).normalized;
            // Two axes across the line, from whichever world axis is least parallel to it.
            Vector3 side = Vector3.Cross(dir, Mathf.Abs(dir.y) < 0.9f ? Vector3.up : Vector3.right).normalized;
            Vector3 up = Vector3.Cross(side, dir);
            Vector3[] vertices = new Vector3[Sides * 2];
            for (int i = 0; i < Sides; i++)
            {
                float angle = 2 * Mathf.PI * i / Sides;
                Vector3 offset = (side * (float)System.Math.Cos(angle) + up * (float)System.Math.Sin(angle)) * radius;
                vertices[i] = start + offset;
                vertices[i + Sides] = end + offset;
            }
            filter.mesh.vertices = vertices;
        }

        private static int[] Triangles()
        {
            int[] triangles = new int[Sides * 6];
            for (int i = 0; i < Sides; i++)
            {
                int next = (i + 1) % Sides;
                int t = i * 6;
                triangles[t] = i;
                triangles[t + 1] = i + Sides;
                triangles[t + 2] = next;
                triangles[t + 3] = next;
                triangles[t + 4] = i + Sides;
                triangles[t + 5] = next + Sides;
            }
            return triangles;
        }
    }
}
