/*
 * Animates the attached mesh every frame by setting each vertex height from Perlin noise sampled
 * at its world x and z, scrolled over time. Writing the vertices back and recalculating bounds and
 * normals keeps culling and lighting in step with the new shape.
 */
using UnityEngine;

public class Waves : MonoBehaviour
{
    private Mesh mesh;
    private Vector3[] vertices;
    private Vector3[] newvertices;
    public float scale = 10f;
    public float speed = 1f;
    public float resolution = 1f;
    private float randomizer = 1f;

    void Start()
    {
        // Reading .mesh gives this renderer its own mesh instance, so edits do not touch the
        // shared asset.
        mesh = GetComponent<MeshFilter>().mesh;
    }

    void Update()
    {
        // At t = 4 s with speed 1, the noise offset is -2. It shifts x and z sampling in opposite
        // directions, so the pattern drifts diagonally.
        randomizer = -Time.time / 2;
        vertices = mesh.vertices;
        newvertices = new Vector3[vertices.Length];

        // Zero or negative values fall back to the default 1, since resolution divides below.
        if (resolution <= 0)
        {
            resolution = 1f;
        }

        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 vertex = vertices[i];
            // Perlin noise returns values of about 0–1, so heights range from about 0 to scale. A
            // larger resolution stretches the noise and gives smoother waves.
            vertex.y = Mathf.PerlinNoise( (speed * randomizer) + (vertices[i].x + transform.position.x) / resolution, -(speed * randomizer) + (vertices[i].z + transform.position.z) / resolution) * scale;
            newvertices[i] = vertex;
        }

        mesh.vertices = newvertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }
}
