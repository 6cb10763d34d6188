/*
 * Contract for a module that also exposes a settings port.
 */
using System;
using System.ComponentModel;

namespace ModuleParadigm
{
    public interface IGUIControllableModule : IModule, IComponent, IDisposable
    {
        IPort SettingsPort { get; }
    }
}
