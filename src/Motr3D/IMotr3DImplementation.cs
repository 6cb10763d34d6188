using System.Drawing;
using System.Windows.Forms;
using Math32.LinearAlgebra;

namespace Motr3D
{
    /// <summary>
    /// The rendering API a Motr3DViewport draws its cameras' scenes through.
    /// </summary>
    public interface IMotr3DImplementation
    {
        FillMode CurrentFillMode { get; set; }
        CullMode CurrentCullMode { get; set; }
        Lighting EnableLighting { get; set; }

        /// <summary>
        /// Must be called before any other member, since the Direct3D members all use the device
        /// made there.
        /// </summary>
        void InitializeImplementation(Control viewport);
        void ResetRenderingEngine();

        // Directs the following drawing into the camera's render target; null for the view itself
        void Target(Camera camera);
        void ClearTarget(Color color);
        /// <summary>
        /// BeginRendering and EndRendering bracket the drawing; DisplayRender comes after both.
        /// </summary>
        void BeginRendering();
        void EndRendering();
        void DisplayRender();

        void SetPerspectiveProjection(float fieldOfView, float aspectRatio, float nearClipDistance, float farClipDistance);
        void SetOrthogonalProjection(float width, float height, float nearClipDistance, float farClipDistance);
        void TransformWorld(Matrix44 transform);
        void TransformCamera(Matrix44 transform);

        // Draws the object through the implementation made for it
        void DrawObject(Object3D object3D);
    }
}
