/*
 * Root of the Object3D tree: objects default to it as parent and go back to it when removed, and
 * its identity world matrices end the recursive parent chain in the world-matrix getters.
 */
using Math32.LinearAlgebra;

namespace Motr3D
{
    public class God : Object3D
    {
        /// <summary>
        /// Sets concrete modes instead of the CURRENT values other objects start with.
        /// </summary>
        protected internal God()
        {
            fillMode = FillMode.Wireframe;
            cullMode = CullMode.None;
            lighting = Lighting.Off;
            visibility = Visibility.Visible;
            projection = Projection.Perspective;
        }

        #region properties
        public override Matrix44 WorldTranslationMatrix
        {
            get { return Matrix44.Identity; }
        }
        public override Matrix44 WorldRotationMatrix
        {
            get { return Matrix44.Identity; }
        }
        public override Matrix44 WorldScalingMatrix
        {
            get { return Matrix44.Identity; }
        }
        public override Matrix44 WorldTransformMatrix
        {
            get { return Matrix44.Identity; }
        }
        public override Vertex PositionInWorld
        {
            get { return new Vertex(0,0,0); }
        }

        #endregion properties

        /// <summary>
        /// Draws nothing; the root only anchors the tree.
        /// </summary>
        protected override void DrawSelf(Camera camera)
        {
            //no need for it!
        }

    }
}
