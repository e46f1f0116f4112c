// Stand-in for the POS terminal host: it does the host's part and no more. It sets the terminal log
// (standard output) and, from its arguments (terminal name, restaurant name, department code), the
// operations; creates the plug-in, keeps it until standard input ends, then disposes it.
// With no arguments it sets no operations, like a host that reports no terminal.
using System;
using Resto.Front.Api;

PluginContext.Log = new TerminalLog(Console.Out);
if (args.Length > 0)
{
    PluginContext.Operations = new HostOperations(new Terminal(Guid.NewGuid(), args[0]), new Restaurant(args[1], args[2]));
}

var plugin = new Plugin.EntryPoint();
Console.In.ReadToEnd();
plugin.Dispose();
