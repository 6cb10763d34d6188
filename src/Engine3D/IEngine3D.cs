using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Engine3D.Primitives;

namespace Engine3D
{
	/// <summary>
	/// IEngine3D provides basic/essential functionality
	/// required in a rendering engine.  Depending on
	/// the specific engine, this interface will expose
	/// more or less options.  For extra functionality
	/// beyond what's defined in the interface, it can
	/// be done so by accessing a native implementation
	/// of this interface that may expose other commands.
	/// </summary>
	public interface IEngine3D
	{

		#region Property Definitions

		/// <summary>
		/// DisplayRender presents the finished render area on this control.
		/// </summary>
		Control ViewPort { get; }

		FillMode CurrentFillMode { get; set; }

		CullMode CurrentCullMode { get; set; }

		Lighting EnableLighting { get; set; }

		bool RenderInScreenSpace { get; set; }

		/// <summary>
		/// The aspectRatio passed to SetPerspectiveProjection is the viewport width divided by its
		/// height; 800 x 600 gives 800 / 600 ≈ 1.333.
		/// </summary>
		int RenderHeight { get; set; }

		int RenderWidth { get; set; }

		#endregion

		#region Method Definitions

		//
		// World, View and Projection methods
		//

		/// <summary>
		/// Initializes the camera with a perspective projection setup.
		/// </summary>
		/// <param name="fieldOfView">
		/// The height of the object with respect to the distance away from it
		/// that it should appear.  Generally this should be set to around 1.4576
		/// for a standard perspective projection.
		/// </param>
		/// <param name="aspectRatio">
		/// The window/viewport width versus height aspect ratio.  Generally
		/// this should be set to 1.333 for a standard perspective projection
		/// when using 800x600 pixels and bigger window/viewports.  Smaller
		/// window/viewports may try to use 640x480 or smaller aspect rations.
		/// </param>
		/// <param name="nearClipDistance">
		/// Distance between the camera lens and the near clipping plane.
		/// Generally this should be set to 1.0f for a standard perspective
		/// projection.  Nothing in the range of 0.0f to this value will be
		/// drawn.
		/// </param>
		/// <param name="farClipDistance">
		/// Distance between the camera lens and the nfar clipping plane.
		/// Generally this should be set to 100.0f for a standard perspective
		/// projection.  Nothing in the range of this value to infinity will
		/// be drawn.
		/// </param>
		void SetPerspectiveProjection(float fieldOfView,
									  float aspectRatio,
									  float nearClipDistance,
									  float farClipDistance);

		/// <summary>
		/// Initializes the camera with an orthogonal projection setup.
		/// </summary>
		/// <param name="width">
		/// Gets or sets the width in viewable space of the display area
		/// for the camera object.
		/// </param>
		/// <param name="height">
		/// Gets or sets the height in viewable space of the display area
		/// for the camera object.
		/// </param>
		/// <param name="nearClipDistance">
		/// Distance between the camera lens and the near clipping plane.
		/// Generally this should be set to 1.0f for a standard perspective
		/// projection.  Nothing in the range of 0.0f to this value will be
		/// drawn.
		/// </param>
		/// <param name="farClipDistance">
		/// Distance between the camera lens and the nfar clipping plane.
		/// Generally this should be set to 100.0f for a standard perspective
		/// projection.  Nothing in the range of this value to infinity will
		/// be drawn.
		/// </param>
		void SetOrthogonalProjection(float width,
									 float height,
									 float nearClipDistance,
									 float farClipDistance);

		/// <summary>
		/// Transforms the camera using the specified transformation matrix
		/// </summary>
		/// <param name="transform">
		/// The transformation matrix to apply to the camera.
		/// </param>
		void TransformCamera(Matrix transform);

		/// <summary>
		/// Transforms the world using the specified transformation matrix
		/// </summary>
		/// <param name="transform">
		/// The transformation matrix to apply to the world.
		/// </param>
		void TransformWorld(Matrix transform);

		//
		// Drawing
		//
		void DrawPrimitive(Primitive p);
		
		//
		// Picking
		//
		List<Primitive> PickPrimitives(MouseEventArgs args);
		
		//
		// Render state methods
		//

		/// <summary>
		/// Tells the device object to begin rendering.
		/// </summary>
		void InitializeRenderingEngine();

		/// <summary>
		/// Resets the device after any modifications we've made have been
		/// completed.
		/// </summary>
		void ResetRenderingEngine();

		/// <summary>
		/// Begins rendering a frame.
		/// </summary>
		void BeginRendering();

		/// <summary>
		/// Stop rendering and display our results.
		/// </summary>
		void EndRendering();

		/// <summary>
		/// Displays the render area to the client camera's ViewPort
		/// </summary>
		void DisplayRender();

		/// <summary>
		/// Displays the screen space overlay.
		/// </summary>
		void DisplayScreenSpaceRender();

		/// <summary>
		/// Clears the render target.
		/// </summary>
		/// <param name="color">
		/// The color to clear the screen with.
		/// </param>
		void ClearTarget(Color color);

		/// <summary>
		/// Gets the bitmap of the last rendered frame.
		/// </summary>
		/// <returns>
		/// A bitmap containing the last rendered frame.
		/// </returns>
		Bitmap GetLastRender();

		#endregion
	}

}
