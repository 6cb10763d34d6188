namespace Engine3D
{
    public class God : Object3D
    {
        protected internal God()
        {
            fillMode = FillMode.WIREFRAME;
            cullMode = CullMode.NONE;
            lighting = Lighting.NO;
            visibility = Visibility.VISIBLE;
            projection = Projection.PERSPECTIVE;
        }

        #region properties
        public override Matrix WorldTranslationMatrix
        {
            get { return Matrix.Identity; }
        }
        public override Matrix WorldRotationMatrix
        {
            get { return Matrix.Identity; }
        }
        public override Matrix WorldScalingMatrix
        {
            get { return Matrix.Identity; }
        }
        public override Matrix WorldTransformMatrix
        {
            get { return Matrix.Identity; }
        }
        public override VertexStruct PositionInWorld
        {
            get { return new VertexStruct(0,0,0); }
        }

        #endregion properties

        protected override void DrawSelf(Camera vertex)
        {
            //no need for it!
        }

    }
}
