// Stand-in for the DeviceId.Windows package, which is not served here: only the members that the
// program calls, written from those calls. Each value is read from this PC's Windows registry and
// added through the served DeviceId package's DeviceIdBuilder.AddComponent.
using DeviceId.Components;
using Microsoft.Win32;

namespace DeviceId;

public static class WindowsDeviceIdBuilderExtensions
{
    /// <summary>
    /// Runs the Windows components only on Windows; elsewhere the builder is left as it is.
    /// </summary>
    public static DeviceIdBuilder OnWindows(this DeviceIdBuilder builder, Action<WindowsDeviceIdBuilder> windowsBuilder)
    {
        if (OperatingSystem.IsWindows())
        {
            windowsBuilder(new WindowsDeviceIdBuilder(builder));
        }
        return builder;
    }
}

public class WindowsDeviceIdBuilder(DeviceIdBuilder builder)
{
    public WindowsDeviceIdBuilder AddWindowsDeviceId() =>
        AddRegistryValue("WindowsDeviceId", @"SOFTWARE\Microsoft\SQMClient", "MachineId");

    public WindowsDeviceIdBuilder AddMachineGuid() =>
        AddRegistryValue("MachineGuid", @"SOFTWARE\Microsoft\Cryptography", "MachineGuid");

    public WindowsDeviceIdBuilder AddWindowsProductId() =>
        AddRegistryValue("WindowsProductId", @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductId");

    private WindowsDeviceIdBuilder AddRegistryValue(string name, string keyPath, string valueName)
    {
        builder.AddComponent(name, new DeviceIdComponent(() =>
        {
            if (!OperatingSystem.IsWindows()) return "";
            using var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using var key = baseKey.OpenSubKey(keyPath);
            return key?.GetValue(valueName)?.ToString() ?? "";
        }));
        return this;
    }
}
