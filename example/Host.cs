// Example: does the part of the native render tool (the host) that loads the Render Setup module, and no more.
// mono Host.exe <setups.xml> <setup> <property>...
using System;
using System.IO;
using System.Runtime.InteropServices;

internal static unsafe class Host
{
    /// <summary>
    /// Capacity in chars of the one native buffer passed with each string query.
    /// </summary>
    private const int MaxLen = 256;

    private delegate void RenderSetupChanged();

    /// <summary>
    /// Kept in a static field so the delegate stays reachable while EventHelper holds the function
    /// pointer made from it.
    /// </summary>
    private static readonly RenderSetupChanged s_onChanged = () => Console.WriteLine("Host: the render setup changed");

    private static char* Wide(string text)
    {
        return (char*)Marshal.StringToHGlobalUni(text);
    }

    private static void Main(string[] args)
    {
        // Reused by every query below, so each result is turned into a managed string before the
        // next call overwrites it.
        char* buffer = (char*)Marshal.AllocHGlobal(MaxLen * sizeof(char));
        // Registered before any setup change so that SetCurrentSetup below can notify the host.
        EventHelper.GetInstance().func_RenderSetupChanged = (delegate* unmanaged[Cdecl]<void>)Marshal.GetFunctionPointerForDelegate(s_onChanged);
        var wrapper = (RenderSetupToolWrapper*)RenderSetupToolInterop.GetIRenderSetupToolWrapper();
        // args[0] is the path of the setups XML, and its whole text is handed over.
        RenderSetupToolInterop.UpdateVue(wrapper, Wide(File.ReadAllText(args[0])));
        Console.WriteLine("Current setup: " + new string(RenderSetupToolInterop.GetCurrentSetupName(wrapper, buffer, MaxLen)));
        RenderSetupToolInterop.SetCurrentSetup(wrapper, Wide(args[1]));
        Console.WriteLine("Current setup: " + new string(RenderSetupToolInterop.GetCurrentSetupName(wrapper, buffer, MaxLen)));
        for (int i = 2; i < args.Length; i++)
        {
            // false reads from the drawing setups rather than the library ones; args[1] names the
            // setup whose properties are read.
            RenderSetupToolInterop.GetPropertyValue(wrapper, Wide(args[1]), (sbyte*)Marshal.StringToHGlobalAnsi(args[i]), buffer, MaxLen, false);
            Console.WriteLine(args[i] + " = " + new string(buffer));
        }
        Console.WriteLine("Title: " + new string(RenderSetupToolInterop.GetLocalizedString(wrapper, Wide("Title_RenderSetup"), buffer, MaxLen)));
        RenderSetupToolInterop.ClearPropertyBindings(wrapper);
        RenderSetupToolInterop.DeleteIRenderSetupToolWrapperInstance();
        Marshal.FreeHGlobal((IntPtr)buffer);
    }
}
