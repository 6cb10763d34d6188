/*
 * Builds an extruded 3D mesh once, at construction, from a Text3D's font and current text, and
 * draws it as subset 0.
 */
using System;
using Motr3D.Primitives;
using Microsoft.DirectX.Direct3D;

namespace Motr3D.D3DImplementation.Implementations
{
	internal class D3DText3D:Object3DImplementation
	{
		private Device device;
        private Microsoft.DirectX.Direct3D.Mesh mesh;
		private Text3D text3D;
		public D3DText3D(Text3D text3D,Device device):base(text3D)
		{
			this.device=device;
			this.text3D=text3D;
            // A deviation of 10 sets how coarsely the glyph outlines are flattened. The text's
            // Extrusion gives the depth of the solid.
            mesh=Microsoft.DirectX.Direct3D.Mesh.TextFromFont(device,this.text3D.Font,this.text3D.CurrentText,10,text3D.Extrusion);
		}

        protected override void DisposeImplementation()
        {
            mesh.Dispose();
        }

        public override void Update()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

		public override void DrawSelf()
		{
            mesh.DrawSubset(0);
		}

		public override void Optimize()
		{
            throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
