using Resto.Front.Api;

namespace Plugin.SailPlay
{
    /// <summary>
    /// The host terminal and restaurant, read once on load for the SailPlay part.
    /// </summary>
    public static class PluginContext
    {
        public static Terminal Terminal { get; private set; }
        public static Restaurant Restaurant { get; private set; }

        public static void Initialize()
        {
            Terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            Restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
        }
    }
}
