/*
 * Enumerations naming the kinds of emitted light and light sources.
 */
namespace Motr3D
{
	public enum EmittedLight
	{
		Specular		= 1,
		Diffuse			= 2
	}

	public enum LightType
	{
		Spot			= 1,
		Point			= 2,
		Directional		= 3
	}

}
