using UnityEngine;

/// <summary>
/// Maps a world point seen by _textureCam onto this mesh through its UVs.
/// </summary>
public class WorldToMobiusTranslator : MonoBehaviour
{
    [SerializeField]
    Camera _textureCam;
    MeshRenderer _rend;

    /// <summary>
    /// Viewport x,y act as UV coordinates, and depth is dropped.
    /// </summary>
    public Vector3 GetMobiusPosition(Vector3 position) =>
        UvTo3D(_textureCam.WorldToViewportPoint(position));
    Vector3 UvTo3D(Vector2 uv)
    {
        // Reads the mesh on every call and tests each triangle in turn.
        var mesh = GetComponent<MeshFilter>().mesh;
        int[] tris = mesh.triangles;
        Vector2[] uvs = mesh.uv;
        Vector3[] verts = mesh.vertices;
        for (int i = 0; i < tris.Length; i += 3)
        {
            Vector2 u1 = uvs[tris[i]]; // get the triangle UVs
            Vector2 u2 = uvs[tris[i + 1]];
            Vector2 u3 = uvs[tris[i + 2]];
            // calculate triangle area - if zero, skip it
            float a = Area(u1, u2, u3); if (a == 0) continue;
            // calculate barycentric coordinates of u1, u2 and u3
            // if anyone is negative, point is outside the triangle: skip it
            float a1 = Area(u2, u3, uv) / a; if (a1 < 0) continue;
            float a2 = Area(u3, u1, uv) / a; if (a2 < 0) continue;
            float a3 = Area(u1, u2, uv) / a; if (a3 < 0) continue;
            // The barycentric weights sum to 1, so the blended vertex lies on the triangle before
            // it is moved to world space.
            Vector3 p3D = a1 * verts[tris[i]] +
                          a2 * verts[tris[i + 1]] +
                          a3 * verts[tris[i + 2]];
            return transform.TransformPoint(p3D);
        }
        // A point outside every triangle returns Vector3.zero.
        return new Vector3();
    }
    /// <summary>
    /// Signed area. Dividing by the triangle's own signed area makes the weights independent of
    /// winding.
    /// </summary>
    float Area(Vector2 p1, Vector2 p2, Vector2 p3) =>
        (p1.x * (p2.y - p3.y) + p2.x * (p3.y - p1.y) + p3.x * (p1.y - p2.y)) / 2;
}
