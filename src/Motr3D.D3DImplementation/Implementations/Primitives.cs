/*
 * Wraps Motr3D primitives in Direct3D resources. D3DPrimitive subscribes to the primitive's
 * PrimitiveChanged event and routes it to the parameterless Update. D3DMesh copies vertices and
 * indices into a D3DX mesh. The user primitives copy vertices into a Position|Diffuse vertex
 * buffer and, when indexed, copy 16-bit indices into an index buffer. DrawSelf chains down the
 * hierarchy: it binds the stream, binds the indices, and then issues the draw call for the
 * primitive type.
 */
using System;
using Math32.LinearAlgebra;
using Motr3D.Primitives;
using Microsoft.DirectX.Direct3D;

namespace Motr3D.D3DImplementation.Implementations
{
    internal abstract class D3DPrimitive:Object3DImplementation
	{
        protected Device device;
		public D3DPrimitive(Primitives.Primitive p,Device device):base(p)
		{
            p.PrimitiveChanged+=new System.EventHandler(Update);
            this.device=device;
		}

        public void Update(object sender,EventArgs args)
        {
            Update();
        }
	}

    internal class D3DMesh:D3DPrimitive
    {
        private const float ADJACENCY_TOLERANCE=1e-06f;
        private Microsoft.DirectX.Direct3D.Mesh mesh;
        private int[] adjacendyList;
        public D3DMesh(Primitives.Mesh p,Device device):base(p,device)
        {
            // Above 65535 indices the given data is not copied, and the built-in D3DX teapot is
            // drawn instead.
            if(p.Indices.Length>ushort.MaxValue)
            {
                mesh=Microsoft.DirectX.Direct3D.Mesh.Teapot(device);
                return;
            }

            // The face count assumes a triangle list, so 36 indices give 12 faces.
            mesh=new Microsoft.DirectX.Direct3D.Mesh(p.Indices.Length/3,p.Vertices.Length,MeshFlags.WriteOnly,VertexFormats.Diffuse|VertexFormats.Position,device);
            mesh.SetVertexBufferData(p.Vertices,0);
            mesh.SetIndexBufferData(p.Indices,0);
        }
        protected override void DisposeImplementation()
        {
            mesh.Dispose();
        }

        public override void DrawSelf()
        {
            mesh.DrawSubset(0);
        }

        public override void Update()
        {

        }
        public override void Optimize()
        {
            // Adjacency holds three neighbouring-face entries per face, and vertices within
            // ADJACENCY_TOLERANCE count as shared. The faces and vertices are then reordered in
            // place for vertex-cache use.
            adjacendyList=new int[mesh.NumberFaces*3];
            mesh.GenerateAdjacency(ADJACENCY_TOLERANCE,adjacendyList);
            mesh.OptimizeInPlace(MeshFlags.OptimizeVertexCache,adjacendyList);

        }
    }



	internal abstract class D3DUserPrimitive:D3DPrimitive
	{
        protected VertexBuffer vertexBuffer;
        protected VertexPrimitive primitive;
		public D3DUserPrimitive(VertexPrimitive p,Device device):base(p,device)
		{
            primitive=p;
            // The buffer length is the vertex count, and SetData writes every vertex starting at
            // offset 0.
            vertexBuffer=new VertexBuffer(typeof(Vertex),p.Vertices.Length,device,Usage.WriteOnly,VertexFormats.Position|VertexFormats.Diffuse,Pool.Default);
            vertexBuffer.SetData(p.Vertices,0,0);
		}

        protected override void DisposeImplementation()
        {            
            vertexBuffer.Dispose();
        }

        public override void Optimize()
        {
        }

        public override void Update()
        {
        }

        public override void DrawSelf()
        {
            device.SetStreamSource(0,vertexBuffer,0);
        }
	}

    internal abstract class D3DIndexedUserPrimitive:D3DUserPrimitive
    {
        protected IndexBuffer indexBuffer;
        public D3DIndexedUserPrimitive(VertexPrimitive p,Device device):base(p,device)
        {
            // Indices are stored as short, so each index is 16 bits.
            indexBuffer=new IndexBuffer(typeof(short),p.Indices.Length,device,Usage.WriteOnly,Pool.Default);
            indexBuffer.SetData(p.Indices,0,0);
        }

        protected override void DisposeImplementation()
        {
            base.DisposeImplementation ();
            indexBuffer.Dispose();
        }

        public override void Optimize()
        {
            base.Optimize ();
        }

        public override void Update()
        {
            base.Update ();
        }

        public override void DrawSelf()
        {
            base.DrawSelf ();
            // The indices are set after the stream so that subclasses can draw right after calling
            // base.DrawSelf.
            device.Indices=indexBuffer;
        }
    }


    internal class D3DLineStrip:D3DIndexedUserPrimitive
    {
        public D3DLineStrip(LineStrip lineStrip,Device device):base(lineStrip,device)
        {

        }


        public override void DrawSelf()
        {
            base.DrawSelf();
            // A strip of n indices has n-1 segments, so 5 indices draw 4 lines.
            device.DrawIndexedPrimitives(PrimitiveType.LineStrip,0,0,primitive.Vertices.Length,0,primitive.Indices.Length-1);
        }
    }

    internal class D3DLineList:D3DUserPrimitive
    {
        public D3DLineList(LineList lineList,Device device):base(lineList,device)
        {

        }

        public override void DrawSelf()
        {
            base.DrawSelf();
            // Each line uses two vertices, so 7 vertices draw 3 lines and integer division leaves
            // the last vertex unused.
            device.DrawPrimitives(PrimitiveType.LineList,0,primitive.Vertices.Length/2);
        }
    }

    internal class D3DPointList:D3DUserPrimitive
    {
        public D3DPointList(PointList pointList,Device device):base(pointList,device)
        {

        }

        public override void DrawSelf()
        {
            base.DrawSelf();
            device.DrawPrimitives(PrimitiveType.PointList,0,primitive.Vertices.Length);
        }
    }
}
