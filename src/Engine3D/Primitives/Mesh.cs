/*
 * Abstract mesh base that draws itself by handing itself to the camera's rendering engine.
 */
using System.Windows.Forms;

namespace Engine3D.Primitives
{
    public abstract class Mesh : Primitive
    {
        protected Mesh() { }

        protected override void DrawSelf(Camera camera)
        {
            camera.RenderingEngine.DrawPrimitive(this);
        }
    }
}
