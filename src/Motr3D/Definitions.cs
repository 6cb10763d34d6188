using System;
using Math32.LinearAlgebra;

namespace Motr3D
{
	// Event Handler for general Object3D events
	public delegate void Object3DEventHandler(Object3D sender);
	// Event Handler for the locked event: Lock/UnLock
	public delegate void Object3DLockEventHandler(Object3D sender, bool locked);
	// Event Handler for the Translate event
	public delegate void TranslatedEventHandler(Object3D sender, Vertex translation);
	// Event Handler for the Rotate event
	public delegate void RotatedEventHandler(Object3D sender, float rX, float rY, float rZ);
	// Event Handler for the PointedAt event
	public delegate void PointedAtEventHandler(Object3D sender, Vertex target);
	// Event Handler for the Scale event
	public delegate void ScaledEventHandler(Object3D sender, float sX, float sY, float sZ);
	// Event Handler for the Primitive Drawing
	public delegate void DrawingEventHandler(Object3D sender, Camera camera);
	
	public enum RenderState
	{
		STARTED,
		STOPPED
	}
	
	// The current cullmode (back face culling) in the rendering engine.
	public enum CullMode
	{
		/// <summary>
		/// Current is 0, which is default(CullMode); the Direct3D getter reports it for a cull
		/// state it does not recognise, and the setter ignores it.
		/// </summary>
		Current			= 0x00,   // Leave the current cull-mode.
		None			= 0x02,   // Draw everything that is visible in this
								  // scene.  Backface culling is disabled.
		ClockWise		= 0x04,   // Drawing should proceed on clockwise.
		CounterClockWise = 0x08   // Drawing should proceed on counter-clockwise.
	}
	
	// The current Lighting setting in the rendering engine.
	public enum Lighting
	{
		/// <summary>
		/// The Direct3D setter turns lighting off for every value but On, Current included.
		/// </summary>
		Current			= 0x00,  // Leave the current lighting setting.
		Off				= 0x02,  // Disable lighting calculations.
		On				= 0x04   // Enable lighting calculations.
	}
	
	// The current rendering FillMode in the rendering engine.
	public enum FillMode
	{
		/// <summary>
		/// None is 0, which is default(FillMode); the Direct3D getter reports it for an unknown
		/// mode, and the setter leaves the device unchanged for it.
		/// </summary>
		None			= 0x00,  // Leave the current rendering order.
		Point			= 0x02,  // Draw just vertices.
		Wireframe		= 0x04,  // Draw edges.
		Solid			= 0x08   // Shade and draw surfaces.
	}
	
	// The current object visibility
	public enum Visibility
	{
		Current			= 0x00,  // Leave the current visibility.
		Visible			= 0x02,  // This object is visible.
		Hidden			= 0x04   // This object is hidden.
	}
	public enum Projection
	{
		Current			= 0x00,  // Leave the current projection mode.
		Perspective		= 0x02,  // Do perspective calculations for rendering.
		Ortho			= 0x04   // Ortho-graphic (flat) projection mode.
	}

	// Delegate used by events fired from the camera
	public delegate void CameraEventHandler(Camera sender);

}
