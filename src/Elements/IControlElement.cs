namespace Elements
{
    // This interface is a standard interface for ControlModules, that are loaded into the same application
    // domain as the Launcher. That is the simplest way to start Diagnostic- or Controlmodules.
    public interface IControlElement : IElement
    {
        /// <summary>
        /// The Output port which should connectted to the IElements SettingsPort if available
        /// </summary>
        IPort InterfacePort
        {
            // Read-only: a controller exposes this port but cannot have it replaced.
            get;
        }
    }
}
