// Stand-in for the Android head's launcher: for now it only starts the platform.
namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            HostPlatform.Init();
        }
    }
}
