// Stand-in for Resto.Front.Api, the plug-in API of the POS terminal host. The host program is not
// rebuilt: this holds only what the plug-in calls, and the host side (the terminal log and the
// operations) that the start in FrontHost/ and the tests set up before they create the plug-in.
// Licence checks are the real host's; nothing here checks or grants one.
using System;
using System.IO;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public static class PluginContext
    {
        public static TerminalLog Log { get; set; }

        public static HostOperations Operations { get; set; }
    }

    /// <summary>
    /// The terminal log: one line an entry, the level first, an error's exception after its message.
    /// </summary>
    public class TerminalLog
    {
        private readonly TextWriter writer;

        public TerminalLog(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Error(string message) => writer.WriteLine($"ERROR {message}");

        public void Error(string message, Exception exception) => writer.WriteLine($"ERROR {message} {exception}");

        public void Info(string message) => writer.WriteLine($"INFO {message}");

        public void Warn(string message) => writer.WriteLine($"WARN {message}");
    }

    /// <summary>
    /// Returns the terminal and restaurant the host was given.
    /// </summary>
    public class HostOperations
    {
        private readonly Terminal terminal;
        private readonly Restaurant restaurant;

        public HostOperations(Terminal terminal, Restaurant restaurant)
        {
            this.terminal = terminal;
            this.restaurant = restaurant;
        }

        public Terminal GetHostTerminal() => terminal;

        public Restaurant GetHostRestaurant() => restaurant;
    }

    public class Terminal
    {
        public Terminal(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }

        public string Name { get; }
    }

    public class Restaurant
    {
        public Restaurant(string name, string departmentCode)
        {
            Name = name;
            DepartmentCode = departmentCode;
        }

        public string Name { get; }

        public string DepartmentCode { get; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// Names the licence module the host checks before it loads the plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
