/*
 * Groups a mesh's name, vertex array and texture, and declares a delegate for click callbacks.
 */
namespace Engine3D
{
    public delegate void ClickHandler(Object3D sender);
    public struct MeshStruct
    {
        public string name;
        public VertexStruct[] vertices;
        public Primitives.Texture texture;
    }
}
