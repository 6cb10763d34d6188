namespace Motr3D
{
    /// <summary>
    /// A Reference is a coordinate system that contains some event listening mechanism to 
    /// update its position based off component event data.  Typical references include axes,
    /// a Hand-Keyboard interface pair, or a Head position.
    /// </summary>
    public class Reference : Object3D
    {
        /// <summary>
        /// Nothing of its own is drawn, so a Reference is visible only through children it holds,
        /// as Axes does.
        /// </summary>
        protected override void DrawSelf(Camera camera)
        {
            // References themselves are not drawn.
        }
    }
}
