/*
 * Extends Module with a port named Settings, created in InitElement after the base ports and
 * exposed through SettingsPort.
 */
namespace ModuleParadigm
{
    public abstract class GUIControllableModule : Module,
        IGUIControllableModule
    {
        protected Port settingsPort;

        #region Contructors

        protected GUIControllableModule(string name)
            : base(name)
        {
        }

        #endregion

        protected override void InitElement()
        {
            // Runs first so the control and diagnostic ports and the handler thread exist before
            // Settings is added.
            base.InitElement();
            settingsPort = new Port(this, "Settings");
            ports.Add(settingsPort);
        }

        #region Properties

        public virtual IPort SettingsPort
        {
            get { return settingsPort; }
        }

        #endregion
    }
}
