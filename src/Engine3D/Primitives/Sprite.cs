/*
 * Declares an internal class with no state, whose constructor does nothing.
 */
namespace Engine3D.Primitives
{
    class Sprite
    {
        public Sprite()
        {

        }
    }
}
