// Stand-in for Awesome.Iiko.ViewSession, the maker's views library, which no registry serves.
// The plugin shows no views here, so the session has nothing to set up or tear down.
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
