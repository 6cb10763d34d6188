namespace Motr3D
{
    /// <summary>
    /// An AnimatedReference is a special type of Reference whose position is updated based on 
    /// event driven data.
    /// </summary>
    public class AnimatedReference : Reference
    {
    }
}
