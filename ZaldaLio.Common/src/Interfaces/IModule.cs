/*
 * Contract for a runnable module: run with arguments, close it, and raise start and exit events.
 */
namespace ZaldaLio.Common.Interfaces {
    using System;

    public interface IModule {
        string DisplayInfo { get; set; }
        event EventHandler Exited;
        event EventHandler Started;
        bool CloseModule();
        void RunModule(params object[] parameters);
    }
}
