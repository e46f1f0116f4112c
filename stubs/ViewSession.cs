// Stand-in for Awesome.Iiko.ViewSession, the library that shows the plug-in's screens on the
// terminal. Not rebuilt: with no terminal screens here, starting and ending a session does nothing.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
