// Stand-in for SRDebugger's services (SRDebugger.Services): the debug panel and console services, and their plain implementations.
using System;
using SRF.Service;
using UnityEngine;

namespace SRDebugger.Services
{
    /// <summary>
    /// The debug panel (the options page reached in game).
    /// </summary>
    public interface IDebugService
    {
        bool IsDebugPanelVisible { get; }

        void ShowDebugPanel();

        void HideDebugPanel();
    }

    /// <summary>
    /// The debugger's console: counts the log lines written since it was made.
    /// </summary>
    public interface IConsoleService
    {
        int ErrorCount { get; }

        int WarningCount { get; }

        int InfoCount { get; }

        void Clear();
    }

    /// <summary>
    /// No panel is drawn; the visible flag is kept and each change is logged.
    /// </summary>
    [Service(typeof(IDebugService))]
    public sealed class DebugService : IDebugService
    {
        public bool IsDebugPanelVisible { get; private set; }

        public void ShowDebugPanel()
        {
            IsDebugPanelVisible = true;
            Debug.Log("[SRDebugger] debug panel shown");
        }

        public void HideDebugPanel()
        {
            IsDebugPanelVisible = false;
            Debug.Log("[SRDebugger] debug panel hidden");
        }
    }

    /// <summary>
    /// Listens to Application.logMessageReceived from its creation until the world is reset.
    /// </summary>
    [Service(typeof(IConsoleService))]
    public sealed class ConsoleService : IConsoleService, IDisposable
    {
        public ConsoleService()
        {
            Application.logMessageReceived += OnLogMessage;
        }

        public int ErrorCount { get; private set; }

        public int WarningCount { get; private set; }

        public int InfoCount { get; private set; }

        public void Clear()
        {
            ErrorCount = 0;
            WarningCount = 0;
            InfoCount = 0;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLogMessage;
        }

        private void OnLogMessage(string condition, string stackTrace, LogType type)
        {
            switch (type)
            {
                case LogType.Error:
                case LogType.Assert:
                case LogType.Exception:
                    ErrorCount++;
                    break;
                case LogType.Warning:
                    WarningCount++;
                    break;
                default:
                    InfoCount++;
                    break;
            }
        }
    }
}
