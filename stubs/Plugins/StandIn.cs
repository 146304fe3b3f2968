// Stand-ins for plug-ins: placeholder.
internal static class PluginsStandIn { }
