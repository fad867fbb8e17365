/*
 * Builds an inward-facing, subdivided cube mesh at start and attaches it to a new GameObject.
 * CreateSkyMesh walks six faces described by corner pairs in quad and fills a grid of vertices and
 * UVs for each face. It then splits each grid cell into two triangles, with the winding chosen so
 * the face is seen from inside.
 */
using UnityEngine;

public class test : MonoBehaviour {

	public int segments = 1;//分段数
	public float scale = 1;//缩放比
    enum MeshMode{//网格模式，相对坐标系的XYZ轴
        X,
        Y,
        Z
    }
	// Use this for initialization
	void Start () {
		var go = new GameObject();
		MeshFilter meshFilter = (MeshFilter)go.AddComponent(typeof(MeshFilter));
		MeshRenderer render = (MeshRenderer)go.AddComponent(typeof(MeshRenderer));;
		
		//文件路径＋文件名
		string meshFilePath = go.name + ".asset";
		Mesh mesh = null;
		//网格为空时重新生成
		if (mesh == null)
		{
			mesh = CreateSkyMesh(go.name);
		}
		meshFilter.sharedMesh = mesh;
		mesh.RecalculateBounds();

	}
	
    /// <summary>
    /// 创建天空盒网格
    /// </summary>
    /// <param name="meshName">网格名称</param>
	public Mesh CreateSkyMesh(string meshName)
	{
		Mesh mesh = new Mesh();
		mesh.name = meshName;
        //每个面的顶点数量
		int t = this.segments + 1;
		int q = this.segments + 1;
		int Num_VertexPerQuad = t * q;
		//为面分配三角形，每个面的三角形数量由分段数平方求得
		int Num_TrianglePerQuad = this.segments * this.segments * 6;
        //六面vetex,uv,triangle
		Vector3[] vertex = new Vector3[Num_VertexPerQuad * 6];
		// Vertex count grows as 6(segments+1)²; under a Mesh's default 16-bit index format that
		// allows at most 103 segments (64,896 vertices).
		Vector2[] uvs = new Vector2[Num_VertexPerQuad * 6];
		int[] triangles = new int[Num_TrianglePerQuad * 6];

        //面信息。每个面由4个Vector3描述：左下角顶点、右上角顶点、UV最小值、UV最大值
        Vector3[] quad = new Vector3[]{
            
            new Vector3(-1.0f*scale,-1.0f*scale,1.0f*scale), new Vector3(1.0f*scale,1.0f*scale,1.0f*scale), new Vector3(1f,0f,0f),  
            new Vector3(0f,1f,0f)  //第一个面的数据：ZP。scale为立方体边长的一半


            ,new Vector3(-1.0f*scale,-1.0f*scale,-1.0f*scale), new Vector3(-1.0f*scale,1.0f*scale,1.0f*scale), new Vector3(1f,0f,0f),
            new Vector3(0f,1f,0f)   //第二个面的数据：XN.
            
            ,new Vector3(-1.0f*scale,-1.0f*scale,-1.0f*scale), new Vector3(1.0f*scale,1.0f*scale,-1.0f*scale), new Vector3(1f,1f,0f),
            new Vector3(0f,0f,0f)    //第三个面的数据： ZN.

            ,new Vector3(1.0f*scale,-1.0f*scale,-1.0f*scale),new Vector3(1.0f*scale,1.0f*scale,1.0f*scale), new Vector3(0f,0f,0f),
            new Vector3(1f,1f,0f)   //第四个面的数据：XP.
           
            ,new Vector3(-1.0f*scale,1.0f*scale,1.0f*scale),new Vector3(1.0f*scale,1.0f*scale,-1.0f*scale), new Vector3(1f,0f,0f),
            new Vector3(0f,1f,0f)   //第五个面的数据：YP

            ,new Vector3(-1.0f*scale,-1.0f*scale,-1.0f*scale),new Vector3(1.0f*scale,-1.0f*scale,1.0f*scale), new Vector3(1f,0f,0f),
            new Vector3(0f,1f,0f) //第六个面的数据：YN
        };

        //UV步长:反正都是0-1，分多少段就是1除以多少
		float unit = 1.0f / this.segments;
		int faceIndex = 0;

		// Four quad entries per face; the third and fourth carry UV bounds in x and y only.
		for (int i = 0; i < quad.Length; i += 4)
		{
            //根据两个角点相同的分量判断面所在的平面
            MeshMode mt;
            // X is tested first: the XN corners (-s,-s,-s) and (-s,s,s) share only x, YP's share
            // only y, and the Z faces share neither x nor y.
            if (Mathf.Approximately(quad[i].x, quad[i + 1].x))
				mt = MeshMode.X;
			else if (Mathf.Approximately(quad[i].y, quad[i + 1].y))
				mt = MeshMode.Y;
			else
				mt = MeshMode.Z;
			
			// Row s runs along y on X and Z faces and along x on Y faces; column k runs along z on
			// X and Y faces and along x on Z faces; u follows k and v follows s.
			for(int s = 0; s < this.segments+1; s++)
			{
				for (int k= 0; k < this.segments + 1; k++)
				{
                    //在两个角点之间按步长插值得到顶点坐标
					vertex[faceIndex * Num_VertexPerQuad + s*t + k] = mt == MeshMode.X ?
						new Vector3(quad[i+0].x, Mathf.Lerp(quad[i+0].y, quad[i + 1].y, s * unit), Mathf.Lerp(quad[i+0].z, quad[i + 1].z, k * unit)) :
						mt == MeshMode.Y ? new Vector3(Mathf.Lerp(quad[i+0].x, quad[i + 1].x, s * unit), quad[i+0].y, Mathf.Lerp(quad[i+0].z, quad[i + 1].z, k * unit)) :
						new Vector3(Mathf.Lerp(quad[i+0].x, quad[i + 1].x, k * unit), Mathf.Lerp(quad[i+0].y, quad[i + 1].y, s * unit), quad[i+0].z);

                    //在UV最小值与最大值之间按步长插值得到UV
                    uvs[faceIndex * Num_VertexPerQuad + s * t + k] = new Vector2(Mathf.Lerp(quad[i + 2].x, quad[i + 3].x, k * unit), Mathf.Lerp(quad[i + 2].y, quad[i + 3].y, s * unit));
				}
			}

            //把每个格子分成2个三角形
			int t2 = (faceIndex) * Num_TrianglePerQuad;
			// The faces' corners run in different orders, so where this face's cells would face out
			// of the cube (f = 1) the last two corners of each triangle swap, and every face is seen
			// from inside.
			int v0 = faceIndex * Num_VertexPerQuad;
			// Both steps lie in the face, so their cross product points along the face axis and
			// only the corner's ±scale component there decides the sign. For ZP with scale 1 and
			// segments 1, row step (0,2,0) crossed with column step (2,0,0) is (0,0,-4), and
			// dotting that with corner (-1,-1,1) gives -4, so f is 0 and the order stays.
			int f = Vector3.Dot(Vector3.Cross(vertex[v0 + t] - vertex[v0], vertex[v0 + 1] - vertex[v0]), quad[i]) > 0 ? 1 : 0;
			for (int m = 0; m < this.segments; m++)
			{
				for (int n = 0; n < this.segments; n++)
				{
				    // Each cell (m,n) gives triangles (m,n),(m+1,n),(m+1,n+1) and
				    // (m+1,n+1),(m,n+1),(m,n); f = 1 swaps the second and third index of each.
				    triangles[t2 + 0] = (faceIndex)*Num_VertexPerQuad + (m + 0) * t + (n + 0);
                    triangles[t2 + 1 + f] = (faceIndex) * Num_VertexPerQuad + (m + 1) * t + (n + 0);
                    triangles[t2 + 2 - f] = (faceIndex) * Num_VertexPerQuad + (m + 1) * t + (n + 1);
					triangles[t2 + 3] = (faceIndex)*Num_VertexPerQuad + (m + 1) * t + (n + 1);
					triangles[t2 + 4 + f] = (faceIndex)*Num_VertexPerQuad + (m + 0) * t + (n + 1);
					triangles[t2 + 5 - f] = (faceIndex)*Num_VertexPerQuad + (m + 0) * t + (n + 0);
					t2 = t2 + 6;
				}
			}
			faceIndex++;
		}

		mesh.vertices = vertex;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		
		//返回计算结果到调用处
		return mesh;
	}
}
