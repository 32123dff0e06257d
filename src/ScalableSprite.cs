/*
 * Reshapes a template mesh in place so that its outer corners sit at plus or minus the set width
 * and height, while its border strips keep a fixed world size taken from pixel counts. It also
 * maps UVs so that those strips show the matching texture margins. Start loads a fresh copy of the
 * template from Resources and builds it; Update rebuilds every frame, including in the editor,
 * while m_updateMesh is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScalableSprite : MonoBehaviour {
  public int m_leftBorder;
  public int m_rightBorder;
  public int m_topBorder;
  public int m_bottomBorder;

  public float m_width = 1.0f;
  public float m_height = 1.0f;
  /// <summary>
  /// World size of one border pixel: a 4-pixel left border at 0.25 gives a strip 1 unit wide.
  /// </summary>
  public float m_pixelWidth = 0.25f;

  public bool m_updateMesh = true;

  public void UpdateMesh() {
    Mesh mesh = GetComponent<MeshFilter>().sharedMesh;

    // Restores a copy of the template if the filter has lost its mesh.
    if(mesh == null) {
      Debug.Log("fixing sharedMesh...");
      GetComponent<MeshFilter>().sharedMesh = Instantiate(Resources.Load("EditorMeshes/ScalableSpriteMesh", typeof(Mesh))) as Mesh;
      mesh = GetComponent<MeshFilter>().sharedMesh;
    }

    float cellWidth = (mesh.vertices[4] - mesh.vertices[7]).magnitude;
    float cellHeight = (mesh.vertices[4] - mesh.vertices[5]).magnitude;

    Vector3[] verts   = mesh.vertices;
    Vector3[] normals = mesh.normals;
    Vector2[] uvs     = mesh.uv;
    int[]     tris    = mesh.triangles;

    //primary corners
    verts[4].x = -m_width;
    // Outer corners take plus or minus m_width on x and m_height on z; the edge vertices 5, 15, 6,
    // 8, 11, 9, 12 and 14 each get one outer coordinate here and their inset one below.
    verts[4].z = -m_height;

    verts[5].x = -m_width;
    verts[15].z = -m_height;

    verts[7].x = -m_width;
    verts[7].z = m_height;

    verts[6].x = -m_width;
    verts[8].z = m_height;

    verts[10].x = m_width;
    verts[10].z = m_height;

    verts[11].x = m_width;
    verts[9].z = m_height;

    verts[13].x = m_width;
    verts[13].z = -m_height;

    verts[12].x = m_width;
    verts[14].z = -m_height;

    //inset corners
    verts[0].x = verts[4].x + m_leftBorder * m_pixelWidth;
    // Insets are measured from the outer corners, so m_width 1, left border 4 and pixel width 0.25
    // give x = -1 + 1 = 0.
    verts[0].z = verts[4].z + m_bottomBorder * m_pixelWidth;

    verts[5].z = verts[0].z;
    verts[15].x = verts[0].x;

    verts[1].x = verts[7].x + m_leftBorder * m_pixelWidth;
    verts[1].z = verts[7].z - m_topBorder * m_pixelWidth;

    verts[6].z = verts[1].z;
    verts[8].x = verts[1].x;

    verts[2].x = verts[10].x - m_rightBorder * m_pixelWidth;
    verts[2].z = verts[10].z - m_topBorder * m_pixelWidth;

    verts[11].z = verts[2].z;
    verts[9].x = verts[2].x;

    verts[3].x = verts[13].x - m_rightBorder * m_pixelWidth;
    verts[3].z = verts[13].z + m_bottomBorder * m_pixelWidth;

    verts[12].z = verts[3].z;
    verts[14].x = verts[3].x;

    // Without a main texture only the geometry changes and the UVs stay as they are.
    if(GetComponent<Renderer>().sharedMaterial.mainTexture != null) {

      // Border fraction of the texture: a 16-pixel left border on a 64-pixel-wide texture gives u
      // = 0.25, and right and top margins are measured back from 1.
      float u = (float)m_leftBorder / (float)GetComponent<Renderer>().sharedMaterial.mainTexture.width;
      float s = (float)m_rightBorder / (float)GetComponent<Renderer>().sharedMaterial.mainTexture.width;
      float v = (float)m_topBorder / (float)GetComponent<Renderer>().sharedMaterial.mainTexture.height;
      float t = (float)m_bottomBorder / (float)GetComponent<Renderer>().sharedMaterial.mainTexture.height;

      uvs[0].x = u;
      uvs[0].y = t;

      uvs[5].y = uvs[0].y;
      uvs[15].x = uvs[0].x;

      uvs[1].x = u;
      uvs[1].y = 1.0f - v;

      uvs[6].y = uvs[1].y;
      uvs[8].x = uvs[1].x;

      uvs[2].x = 1.0f - s;
      uvs[2].y = 1.0f - v;

      uvs[11].y = uvs[2].y;
      uvs[9].x = uvs[2].x;


      uvs[3].x = 1.0f - s;
      uvs[3].y = t;

      uvs[12].y = uvs[3].y;
      uvs[14].x = uvs[3].x;

    }
    mesh.vertices    = verts;
    mesh.normals     = normals;
    mesh.triangles   = tris;
    mesh.uv          = uvs;
    // Bounds must be recomputed because the vertices moved; otherwise culling would use the
    // template's extent.
    mesh.RecalculateBounds();

    // Reassigned so that raycasts against this collider follow the new shape.
    GetComponent<MeshCollider>().sharedMesh = mesh;

  }

  // Use this for initialization
  void Start () {
    GetComponent<MeshFilter>().sharedMesh = Instantiate(Resources.Load("EditorMeshes/ScalableSpriteMesh", typeof(Mesh))) as Mesh;
    UpdateMesh();
  }

  // Update is called once per frame
  void Update () {
    if(m_updateMesh) {
      UpdateMesh();
    }
  }
};
