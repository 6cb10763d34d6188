namespace Elements
{
    // This interface should be implemented by elements that support an external controller, that intializes properties,
    // and supplies initial startup properties.
    public interface IControllableElement : IElement
    {
        /// <summary>
        /// Read-only; ControllableElement creates it in InitElement, named "Settings".
        /// </summary>
        IPort SettingsPort { get; }
    }
}
