namespace Elements
{
    // This interface should be implemented by elements that support an external controller, that intializes properties,
    // and supplies initial startup properties.
    public abstract class ControllableElement : Element, IControllableElement
    {
        protected Port settingsPort;  // Used to control this device

        protected ControllableElement(string name)
            : base(name)
        {
        }

        protected override void InitElement()
        {
            base.InitElement();

            settingsPort = new Port(this, "Settings");
            // Registers the port in ports so it is listed with the element's other ports; until
            // this runs, settingsPort is null.
            ports.Add(settingsPort);
        }

        public virtual IPort SettingsPort
        {
            get { return settingsPort; }
        }
    }
}
