/*
 * Light is an abstract Object3D whose defaults are white ambient and diffuse color, directional
 * type, diffuse emission and unlimited range.
 */
using Math32.LinearAlgebra;
using System.Drawing;

namespace Motr3D
{
	public abstract class Light : Object3D
	{
		protected Vertex direction;
		protected Color ambientColor = Color.White;
		protected Color diffuseColor = Color.White;
		protected LightType lightType = LightType.Directional;
		protected EmittedLight emittedLight = EmittedLight.Diffuse;
		protected float range = float.MaxValue;

		protected int nbCamera = 0;
	}
}
