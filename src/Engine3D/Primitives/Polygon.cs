namespace Engine3D.Primitives
{
    public class Polygon : Mesh
    {
        protected int height;
        protected int width;
        protected int extusionDepth;

        public Polygon(int height, int width, int extrusionDepth)
        {
            this.height = height; 
            this.width = width;
            this.extusionDepth = extrusionDepth;
            // Called last so the override runs with height, width and depth already assigned.
            GenerateVertexData();
        }

        /// <summary>
        /// Generate vertex data for the X3D API. Called from constructor after properties are set.
        /// </summary>
        protected override void GenerateVertexData()
        {
            // Array sizes are fixed and do not depend on the dimensions.
            vertices = new VertexStruct[16];
            indices = new short[13];
            base.GenerateVertexData();
        }
    }
}
