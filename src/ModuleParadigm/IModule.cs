using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ModuleParadigm
{
    /// <summary>
    /// Required methods for a module type.
    /// </summary>
    public interface IModule : IComponent, IDisposable
    {
        #region Properties

        string ModuleName { get; }

        List<IPort> Ports { get; }

        IPort ControlPort { get; }

        IPort DiagnosticPort { get; }

        bool DiagnosticMode { get; set; }

        #endregion

        /// <summary>
        /// Handles the retrieved code, and executes it.
        /// </summary>
        void HandleRessource(RessourceHandler resh, IMessage m);
    }

    /// <summary>
    /// Module variant with an interface port; unlike IGUIControllableModule, it exposes no settings
    /// port.
    /// </summary>
    public interface IGUIModule : IModule, IComponent, IDisposable
    {
        IPort InterfacePort { get; }
    }
}
