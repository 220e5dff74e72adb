using System;
using Resto.Front.Api;

namespace Host
{
    /// <summary>
    /// Does the host's part: loads the plug-in, waits for Enter, unloads it. Like the host, it
    /// starts here once the licence check has passed; it checks no licence itself.
    /// Arguments: terminal name, restaurant name, department code.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            PluginContext.Log = new HostLog();
            PluginContext.Operations = new HostOperations(
                new Terminal { Id = Guid.NewGuid(), Name = args[0] },
                new Restaurant { Name = args[1], DepartmentCode = args[2] });
            using (new Plugin.EntryPoint())
            {
                Console.ReadLine();
            }
        }
    }
}
