/*
 * Mesh effect for UI graphics that splits every quad of the mesh into a grid of smaller quads and
 * swaps in a shared material. Both happen only while a VertexDisplacementSetting is found and
 * enabled. ModifyMesh collects the mesh as four-vertex quads in sVertexList. TesslateQuad cuts
 * each quad into cells, whose corners come from bilinear interpolation, and adds them to
 * sTesselateQuadList. FillVerts then writes that list back. The two lists are static and shared by
 * every instance, so ModifyMesh clears them before each use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class VertexDisplacementPrimitive : BaseMeshEffect,IMaterialModifier
{
    private VertexDisplacementSetting mSetting;
    /// <summary>
    /// Set in OnEnable; in ModifyMesh only a Text graphic is skipped while the component is
    /// inactive.
    /// </summary>
    private bool mIsText = false;
    private Image mImage;
    private VertexHelper mCacheHelper = null;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (mIsText && !IsActive())
        {
            return;
        }

        if (null == mSetting)
        {
            FindSetting();
        }

        if (null == mSetting || !mSetting.Enable)
        {
            return;
        }

        // Target cell size in the mesh's local units; a side of 250 with a size of 100 is cut into
        // 3 cells.
        Vector2 tesseSize = new Vector2(mSetting.VertexQuadX, mSetting.VertexQuadY);
        if (Mathf.Approximately(tesseSize.x, 0) || Mathf.Approximately(tesseSize.y, 0))
        {
            return;
        }

        sVertexList.Clear();
        sTesselateQuadList.Clear();
        GetVertexQuads(vh);

        TesselateQuads(tesseSize);

        // Counts vertices. Past this limit the mesh is left as it was, because vh has not been
        // cleared yet; for example, a 130 by 130 grid on one quad gives 67600 vertices and is
        // skipped.
        if (sTesselateQuadList.Count >= 65000)
        {
            return;
        }

        vh.Clear();
        FillVerts(vh, sTesselateQuadList);
    }

    public Material GetModifiedMaterial(Material baseMaterial)
    {
        if (!IsActive())
        {
            return baseMaterial;
        }

        if (null == mSetting)
        {
            FindSetting();
        }

        // Keeps the base material when the effect is off, when no shared material is set, or when
        // it is already in use.
        if (null == mSetting || !mSetting.Enable || 
            null == mSetting.SharedUIMaterial || 
            baseMaterial == mSetting.SharedUIMaterial)
        {
            return baseMaterial;
        }

        return mSetting.SharedUIMaterial;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (null != GetComponent<Text>())
        {
            mIsText = true;
        }
        else
        {
            mIsText = false;
        }

        mImage = GetComponent<Image>();

        FindSetting();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        mImage = null;
    }

    /// <summary>
    /// Tries the singleton first, then an object named VertexDisplacement; once found, the setting
    /// is kept and never looked up again.
    /// </summary>
    private VertexDisplacementSetting FindSetting()
    {
        if (mSetting == null)
        {
            mSetting = VertexDisplacementSetting.Instance;
            if (mSetting == null)
            {
                GameObject vdEffectObj = GameObject.Find("VertexDisplacement");
                if (vdEffectObj != null)
                    mSetting = vdEffectObj.GetComponent<VertexDisplacementSetting>();
            }
        }

        return mSetting;
    }

    static private List<UIVertex> sVertexList = new List<UIVertex>();
    static private List<UIVertex> sTesselateQuadList = new List<UIVertex>();
    private void GetVertexQuads(VertexHelper vh)
    {
        int c = vh.currentVertCount;
        if(0 == c)
        {
            return;
        }

        UIVertex vertex = new UIVertex();

        // A count divisible by four is read as consecutive four-vertex quads.
        if (0 == c % 4)
        {
            for (int i = 0; i < c; i += 4)
            {
                vh.PopulateUIVertex(ref vertex, i);
                sVertexList.Add(vertex);
                vh.PopulateUIVertex(ref vertex, i + 1);
                sVertexList.Add(vertex);
                vh.PopulateUIVertex(ref vertex, i + 2);
                sVertexList.Add(vertex);
                vh.PopulateUIVertex(ref vertex, i + 3);
                sVertexList.Add(vertex);
            }
        }
        else
        {
            // Otherwise the triangle stream is read six vertices per quad. For triangles (0,1,2)
            // and (2,3,0) the stream is v0 v1 v2 v2 v3 v0, so index i+4 gives the fourth corner.
            List<UIVertex> vertexList = new List<UIVertex>();
            vh.GetUIVertexStream(vertexList);
            c = vertexList.Count;

            for (int i = 0; i < c; i += 6)
            {
                sVertexList.Add(vertexList[i]);
                sVertexList.Add(vertexList[i + 1]);
                sVertexList.Add(vertexList[i + 2]);
                // A trailing single triangle gets its first vertex again as a fourth corner,
                // making a degenerate quad.
                if (i + 3 >= c)
                {
                    sVertexList.Add(vertexList[i]);
                }
                else
                {
                    sVertexList.Add(vertexList[i + 4]);
                }
            }
        }
    }

    private void TesselateQuads(Vector2 tesseSize)
    {
        int tCount = sVertexList.Count;
        for(int i=0; i < tCount; i += 4)
        {
            TesslateQuad(sVertexList, i, tesseSize);
        }
    }

    private void TesslateQuad(List<UIVertex> verts, int index, Vector2 tesseSize)
    {
        // The four vertices are used as the left-bottom, left-top, right-top and right-bottom
        // corners of InterpolationPoint.
        UIVertex v0 = verts[index + 0];
        UIVertex v1 = verts[index + 1];
        UIVertex v2 = verts[index + 2];
        UIVertex v3 = verts[index + 3];

        // sideX runs along the top edge and sideY up the left edge.
        Vector3 sideX = v2.position - v1.position;
        Vector3 sideY = v1.position - v0.position;

        // For sliced images, the bottom edge replaces sideX when its x span is larger, and the
        // right edge replaces sideY when its y span is larger.
        if (mImage != null && mImage.type == Image.Type.Sliced)
        {
            Vector3 s0 = v3.position - v0.position;
            Vector3 s1 = v2.position - v3.position;
            if (s0.x > sideX.x)
            {
                sideX = s0;
            }
            if (s1.y > sideY.y)
            {
                sideY = s1;
            }
        }

        // Cell sizes below 1 count as 1, and the Max below keeps at least one cell for a
        // zero-length side; a 250-wide side with size 100 gives ceil(2.5) = 3 columns.
        int tesselX = Mathf.CeilToInt(sideX.magnitude / Mathf.Max(1, tesseSize.x));
        int tesselY = Mathf.CeilToInt(sideY.magnitude / Mathf.Max(1, tesseSize.y));
        tesselX = System.Math.Max(1, tesselX);
        tesselY = System.Math.Max(1, tesselY);

        float stepX = 1f / tesselX;
        float stepY = 1f / tesselY;

        float start_y = 0;
        for (int i = 0; i < tesselY; i++)
        {
            float end_y = (i + 1) * stepY;

            float start_x = 0;
            for (int j = 0; j < tesselX; j++)
            {
                float end_x = (j + 1) * stepX;

                // Each cell is added in the same corner order as the source quad, which FillVerts
                // turns into two triangles.
                sTesselateQuadList.Add(InterpolationPoint(ref v0, ref v1, ref v2, ref v3, start_x, start_y));
                sTesselateQuadList.Add(InterpolationPoint(ref v0, ref v1, ref v2, ref v3, start_x, end_y));
                sTesselateQuadList.Add(InterpolationPoint(ref v0, ref v1, ref v2, ref v3, end_x, end_y));
                sTesselateQuadList.Add(InterpolationPoint(ref v0, ref v1, ref v2, ref v3, end_x, start_y));

                start_x = end_x;
            }

            start_y = end_y;
        }
    }
    
    private UIVertex InterpolationPoint(ref UIVertex leftBottom, ref UIVertex leftTop,
        ref UIVertex rightTop, ref UIVertex rightBottom, float x, float y)
    {
        UIVertex point = UIVertex.simpleVert;
        
        // The four weights always add up to 1; at x = 0.5, y = 0.5 each weight is 0.25 and the
        // point is the quad's centre.
        float weight = (1 - x) * (1 - y);
        point.position += weight * leftBottom.position;
        point.uv0 += weight * leftBottom.uv0;
        point.uv1 += weight * leftBottom.uv1;

        weight = (1 - x) * y;
        point.position += weight * leftTop.position;
        point.uv0 += weight * leftTop.uv0;
        point.uv1 += weight * leftTop.uv1;

        weight = x * y;
        point.position += weight * rightTop.position;
        point.uv0 += weight * rightTop.uv0;
        point.uv1 += weight * rightTop.uv1;
        

        weight = x  * (1 - y);
        point.position += weight * rightBottom.position;
        point.uv0 += weight * rightBottom.uv0;
        point.uv1 += weight * rightBottom.uv1;      

        //unity proesity
        point.color = leftBottom.color;
        // Not blended: every generated point takes its colour, normal and tangent from the
        // left-bottom corner.
        point.normal = leftBottom.normal;
        point.tangent = leftBottom.tangent;
        
        return point;
    }
    private void FillVerts(VertexHelper vh,List<UIVertex> verts)
    {
        if(null == verts)
        {
            return;
        }

        int c = verts.Count;
        // After tesselation the count is always a multiple of four, because each cell adds four
        // vertices; vh was cleared, so vertex i here is index i, giving triangles (i, i+1, i+2)
        // and (i+2, i+3, i).
        if (0 == c % 4)
        {
            for (int i = 0; i < c; i += 4)
            {
                vh.AddVert(verts[i]);
                vh.AddVert(verts[i+1]);
                vh.AddVert(verts[i+2]);
                vh.AddVert(verts[i+3]);

                vh.AddTriangle(i, i + 1, i + 2);
                vh.AddTriangle(i + 2, i + 3,  i);
            }
        }
        else
        {
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
