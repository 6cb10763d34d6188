/*
 * Reference is an Object3D whose DrawSelf draws nothing; AnimatedReference inherits that behavior
 * unchanged.
 */
using System.Windows.Forms;

namespace Engine3D
{
	public class Reference : Object3D
	{
		protected override void DrawSelf(Camera camera)
		{
			///Do Nothing
		}
	}

	public class AnimatedReference : Reference
	{

	}
}
