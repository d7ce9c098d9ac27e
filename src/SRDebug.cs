/*
 * Static access to SRDebugger's services through SRF's service manager; Init resolves the console
 * service first, then the debug service.
 */
using System;
using SRDebugger.Services;

public static class SRDebug
{
    public const string Version = "1.8.1";

    public static IDebugService Instance
    {
        // A fresh lookup on each access instead of a cached reference.
        get { return SRF.Service.SRServiceManager.GetService<IDebugService>(); }
    }

    public static void Init()
    {
        SRF.Service.SRServiceManager.GetService<IConsoleService>();

        SRF.Service.SRServiceManager.GetService<IDebugService>();
    }
}
