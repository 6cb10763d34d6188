namespace Engine3D.Primitives
{
    /// <summary>
    /// cull mode of a model
    /// </summary>
    public enum CullMode
    {
        /// <summary>
        /// INHERIT comes first, so an unset field defaults to it.
        /// </summary>
        INHERIT,
        NONE,
        CLOCKWISE,
        COUNTERCLOCKWISE
    }

    /// <summary>
    /// fill mode of a model
    /// </summary>
    public enum FillMode
    {
        INHERIT,
        POINT,
        WIREFRAME,
        SOLID
    }

    /// <summary>
    /// lighting of a model
    /// </summary>
    public enum Lighting
    {
        INHERIT,
        NO,
        YES
    }

    /// <summary>
    /// projection of a camera
    /// </summary>
    public enum Projection
    {
        /// <summary>
        /// Here INHERIT is last, so an unset Projection defaults to ORTHOGONAL.
        /// </summary>
        ORTHOGONAL,
        PERSPECTIVE,
        INHERIT
    }
}
