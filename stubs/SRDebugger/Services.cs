// Stand-in for SRDebugger's services (SRDebugger.Services): the debug panel and console services, and their plain implementations.
namespace SRDebugger.Services
{
    /// <summary>
    /// The debug panel (the options page reached in game).
    /// </summary>
    public interface IDebugService
    {
    }

    /// <summary>
    /// The debugger's console.
    /// </summary>
    public interface IConsoleService
    {
    }

    public sealed class DebugService : IDebugService
    {
    }

    public sealed class ConsoleService : IConsoleService
    {
    }
}
