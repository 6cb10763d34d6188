using System.Collections.Generic;
using System.ComponentModel;

namespace Elements
{
    /// <summary>
    /// Extends IComponent, so every element is disposable and can be sited in a component
    /// container.
    /// </summary>
    public interface IElement : IComponent 
    {
        // The Name of this module
        string ModuleName { get; }

        List<IPort> Ports { get; }     // All ports that belong to this module
        IPort ControlPort { get; }        // Port for setting and controlling the objektt. Also for disposing it.

        IPort DiagnosticPort { get; }  // To observe what the device does. This is used by Diagnose Module.
        bool DiagnosticMode { get; set; } // Celectes th diagnostic mode of this device. This is used by Diagnose Module.

        // This function is only called internally by the ports that are owned by this
        // object or a ressourcehandler.
        void HandleRessource(RessourceHandler resh, IMessage m);
    }
}
