// Stand-in for the Autoupdater.NET.Official package, which is not served here. An updater would
// outgrow its one caller (MainWindow), so Start takes the address of the update feed and checks
// nothing.
namespace AutoUpdaterDotNET;

public static class AutoUpdater
{
    public static void Start(string appCast)
    {
    }
}
