/*
 * Builds a flat mesh in the XY plane that is mirrored across x = 0. A foot of FootWidth at y = 0
 * widens to HeadWidth at y = BodyLength, and a stepped head above it rises step by step at the
 * listed angles. Generate runs on Awake and on every inspector change. It derives half-widths,
 * step width and radians, builds the left half, mirrors it, and assigns one new mesh to both the
 * MeshFilter and the MeshCollider. GenerateLeftHalf must run before GenerateRightHalf, because the
 * right half reads and extends the lists the left half creates.
 */
using System.Collections.Generic;

using UnityEngine;

[ExecuteInEditMode()]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]
public class CoffeeFilterGenerator : MonoBehaviour
{
    [SerializeField]
    float m_footWidth = 1.0f;
    [SerializeField]
    float m_bodyLength = 2.0f;
    [SerializeField]
    float m_headWidth = 3.6f;
    [SerializeField]
    float[] m_leftHalfHeadSlopes = new float[] { 35.0f, 22.0f, 12.0f, 3.0f };

    public float FootWidth
    {
        get => m_footWidth;
        set => m_footWidth = value;
    }
    public float BodyLength
    {
        get => m_bodyLength;
        set => m_bodyLength = value;
    }
    public float HeadWidth
    {
        get => m_headWidth;
        set => m_headWidth = value;
    }
    public float[] LeftHalfHeadSlopes
    {
        get => m_leftHalfHeadSlopes;
        set => m_leftHalfHeadSlopes = value;
    }

    float m_halfFootWidth;
    float m_halfHeadWidth;
    float m_slopLength;
    List<float> m_leftHalfHeadSlopesRad;
    List<Vector3> m_vertices;
    List<int> m_triangles;
    Vector3 m_bodyRTriangleBlVertex;
    Vector3 m_bodyRTriangleTrVertex;
    Vector3 m_bodyRTriangleBrVertex;
    Vector3 m_bodyMTriangleTlVertex;
    Vector3 m_bodyLTriangleTlVertex;
    Vector3 m_headBTriangleBrVertex;
    Vector3 m_headMTriangleTrVertex;
    Vector3 m_headTTriangleTrVertex;
    MeshFilter m_meshFilter;
    MeshCollider m_meshCollider;
    MeshRenderer m_meshRenderer;
    Mesh m_mesh;

    void Awake()
    {
        Generate();
    }

    void OnValidate()
    {
        Generate();
    }

    public void Generate()
    {
        m_halfFootWidth = m_footWidth / 2;
        m_halfHeadWidth = m_headWidth / 2;
        // Each step takes an equal share of the half head width. For example, a width of 3.6 with
        // four slopes gives 1.8 / 4 = 0.45 per step. An empty slope array makes GenerateLeftHalf
        // throw when it reads the first angle.
        m_slopLength = m_halfHeadWidth / m_leftHalfHeadSlopes.Length;
        
        m_leftHalfHeadSlopesRad = new List<float>();
        for (var i = 0; i < m_leftHalfHeadSlopes.Length; i++) {
            // Converts degrees to radians for Mathf.Tan; for example, 35 becomes about 0.611.
            m_leftHalfHeadSlopesRad.Add(m_leftHalfHeadSlopes[i] / Mathf.Rad2Deg);
        }

        // These are reset because GenerateLeftHalf sets only some coordinates of these vertices,
        // and the fields otherwise keep values from the previous Generate call. The bottom-right
        // body vertex is never set and stays at the origin.
        m_bodyRTriangleBlVertex = Vector3.zero;
        m_bodyRTriangleTrVertex = Vector3.zero;
        m_bodyRTriangleBrVertex = Vector3.zero;
        m_bodyMTriangleTlVertex = Vector3.zero;
        m_bodyLTriangleTlVertex = Vector3.zero;
        m_headBTriangleBrVertex = Vector3.zero;
        m_headMTriangleTrVertex = Vector3.zero;
        m_headTTriangleTrVertex = Vector3.zero;

        m_meshFilter = gameObject.GetComponent<MeshFilter>();
        m_meshRenderer = gameObject.GetComponent<MeshRenderer>();
        m_meshCollider = gameObject.GetComponent<MeshCollider>();
        m_mesh = new Mesh();
        m_mesh.name = "CoffeeFilterMesh";

        GenerateLeftHalf();
        GenerateRightHalf();

        m_mesh.vertices = m_vertices.ToArray();
        m_mesh.triangles = m_triangles.ToArray();
        m_mesh.RecalculateNormals();
        m_mesh.Optimize();

        m_meshFilter.mesh = m_mesh;
        m_meshCollider.sharedMesh = m_mesh;
    }

    private void GenerateLeftHalf()
    {
        m_bodyRTriangleBlVertex.x = -m_halfFootWidth;
        m_bodyRTriangleTrVertex.y = m_bodyLength;

        m_bodyMTriangleTlVertex.x = -m_halfFootWidth;
        m_bodyMTriangleTlVertex.y = m_bodyLength;

        m_bodyLTriangleTlVertex.x = -m_halfHeadWidth;
        m_bodyLTriangleTlVertex.y = m_bodyLength;

        // Indices 0 to 4 are (-halfFoot, 0), (0, L), the origin, (-halfFoot, L) and (-halfHead,
        // L), where L is BodyLength.
        m_vertices = new List<Vector3> {
            m_bodyRTriangleBlVertex,
            m_bodyRTriangleTrVertex,
            m_bodyRTriangleBrVertex,
            m_bodyMTriangleTlVertex,
            m_bodyLTriangleTlVertex,
        };
        // The first triangle is the slanted wedge from the foot's bottom corner out to the head
        // edge. The other two fill the rectangle between x = -halfFoot and x = 0.
        m_triangles = new List<int> {
            4, 3, 0,
            3, 1, 0,
            0, 1, 2
        };

        var i = 0;
        var slop = Mathf.Tan(m_leftHalfHeadSlopesRad[i]);
        var headBTriangleBrX = -m_halfHeadWidth + m_slopLength;
        m_headMTriangleTrVertex.x = headBTriangleBrX;
        m_headMTriangleTrVertex.y = m_bodyLength;
        m_headTTriangleTrVertex.x = headBTriangleBrX;
        // The first step rises from y = L by tan(angle) times the step width. With 35 degrees and
        // 0.45 that is about 0.70 × 0.45 ≈ 0.32.
        m_headTTriangleTrVertex.y = m_bodyLength + slop * m_slopLength;
        m_vertices.Add(m_headMTriangleTrVertex);
        m_vertices.Add(m_headTTriangleTrVertex);
        // Triangle 4, 6, 5 joins the head's left edge, the first step's top corner and its base
        // point on y = L.
        m_triangles.Add(4); m_triangles.Add(6); m_triangles.Add(5);
        for (i = 1; i < m_leftHalfHeadSlopesRad.Count; i++) {
            slop = Mathf.Tan(m_leftHalfHeadSlopesRad[i]);
            headBTriangleBrX = -m_halfHeadWidth + (i + 1) * m_slopLength;
            m_headBTriangleBrVertex.x = headBTriangleBrX;
            m_headBTriangleBrVertex.y = m_bodyLength;
            m_headMTriangleTrVertex.x = headBTriangleBrX;
            // Each step starts at the previous step's top height, so the heights add up across the
            // steps.
            m_headMTriangleTrVertex.y = m_headTTriangleTrVertex.y;
            m_headTTriangleTrVertex.x = headBTriangleBrX;
            m_headTTriangleTrVertex.y = m_headTTriangleTrVertex.y + slop * m_slopLength;
            m_vertices.Add(m_headBTriangleBrVertex);
            m_vertices.Add(m_headMTriangleTrVertex);
            m_vertices.Add(m_headTTriangleTrVertex);
            // Each later step appends three vertices, so indices shift by three per step. 6 +
            // offset is always the previous top vertex. At i = 1 the previous base point is 5 and
            // the new vertices are 7, 8 and 9. From i = 2 on, 4 + offset lands on the previous
            // step's base point.
            var indexOffset = 3 * (i - 1);
            m_triangles.Add((i == 1 ? 5 : 4) + indexOffset); m_triangles.Add(6 + indexOffset); m_triangles.Add(7 + indexOffset);
            m_triangles.Add(6 + indexOffset); m_triangles.Add(8 + indexOffset); m_triangles.Add(7 + indexOffset);
            m_triangles.Add(6 + indexOffset); m_triangles.Add(9 + indexOffset); m_triangles.Add(8 + indexOffset);
        }
    }

    private void GenerateRightHalf()
    {
        var mirroredVertex = Vector3.zero;
        // The count is captured first because the list grows while mirroring. Left vertex i
        // becomes vertex leftHalfVerticesCount + i.
        var leftHalfVerticesCount = m_vertices.Count;
        for (var i = 0; i < leftHalfVerticesCount; i++) {
            mirroredVertex = m_vertices[i];
            mirroredVertex.x *= -1.0f;
            m_vertices.Add(mirroredVertex);
        }
        // Triangles are walked backwards and each one's index order is reversed, because the x
        // flip reverses winding; reversing keeps the mirrored faces facing the same way. The start
        // index is read once, so the appended triangles are not revisited.
        for (var i = m_triangles.Count - 1; i >= 0; i -= 3) {
            m_triangles.Add(leftHalfVerticesCount + m_triangles[i]);
            m_triangles.Add(leftHalfVerticesCount + m_triangles[i - 1]);
            m_triangles.Add(leftHalfVerticesCount + m_triangles[i - 2]);
        }
    }
}
