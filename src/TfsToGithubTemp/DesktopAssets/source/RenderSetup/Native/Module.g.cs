#pragma warning disable 1591, 1592, 1573

using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

internal partial class RenderSetupToolInterop
{
    internal static unsafe void ToRefString(string value, sbyte* @ref, ulong maxLen)
    {
        if (value == null)
        {
            if (@ref != null)
            {
                *@ref = 0;
            }
            return;
        }

        sbyte* ansiText = (sbyte*)Marshal.StringToHGlobalAnsi(value).ToPointer();
        strcpy_s(@ref, maxLen, ansiText);
        if (ansiText != null)
        {
            Marshal.FreeHGlobal((IntPtr)ansiText);
        }
    }

    internal static unsafe void ToRefString(string value, char* @ref, ulong maxLen)
    {
        if (value == null)
        {
            if (@ref != null)
            {
                *@ref = '\0';
            }
            return;
        }

        char* wideText = (char*)Marshal.StringToHGlobalUni(value).ToPointer();
        wcscpy_s(@ref, maxLen, wideText);
        if (wideText != null)
        {
            Marshal.FreeHGlobal((IntPtr)wideText);
        }
    }

    private static unsafe string FromWide(char* text)
    {
        return text == null ? null : Marshal.PtrToStringUni((IntPtr)text);
    }

    private static unsafe string FromAnsi(sbyte* text)
    {
        return text == null ? null : Marshal.PtrToStringAnsi((IntPtr)text);
    }

    internal static unsafe char* GetLocalizedString(RenderSetupToolWrapper* wrapper, char* key, char* retBuffer, ulong maxLen)
    {
        ToRefString(ResourceMgr.GetLocalizedString(FromWide(key)), retBuffer, maxLen);
        return retBuffer;
    }

    internal static unsafe char* GetCurrentSetupName(RenderSetupToolWrapper* wrapper, char* retBuffer, ulong maxLen)
    {
        string name = Bentley.RenderSetup.View.MainPanel.Instance.ViewModel.CurrentRenderSetup?.Name;
        ToRefString(name, retBuffer, maxLen);
        return retBuffer;
    }

    internal static unsafe void SetCurrentSetup(RenderSetupToolWrapper* wrapper, char* setupName)
    {
        Bentley.RenderSetup.View.MainPanel.Instance.SetCurrentSetup(FromWide(setupName));
    }

    internal static unsafe void LocateMissingFile(RenderSetupToolWrapper* wrapper, char* missingFile)
    {
        string title = ResourceMgr.GetLocalizedString("Title_RenderSetup");
        string format = ResourceMgr.GetLocalizedString("MSGSTR_CanNotLocateFile");
        string message = string.Format(format, FromWide(missingFile));
        System.Windows.MessageBox.Show(message, title);
    }

    internal static unsafe void ShowMessageBox(RenderSetupToolWrapper* wrapper, char* resString)
    {
        string title = ResourceMgr.GetLocalizedString("Title_RenderSetup");
        string message = ResourceMgr.GetLocalizedString(FromWide(resString));
        System.Windows.MessageBox.Show(message, title);
    }

    internal static unsafe void DeleteRenderSetupToolWrapper()
    {
        if (s_renderSetupToolWrapper != null)
        {
            delete(s_renderSetupToolWrapper, (ulong)sizeof(RenderSetupToolWrapper));
            s_renderSetupToolWrapper = null;
        }
    }

    internal static unsafe object ToVue(RenderSetupToolWrapper* wrapper, char* vueSetupName, [MarshalAs(UnmanagedType.U1)] bool fromLib)
    {
        Bentley.RenderSetup.ViewModel.RenderSetup setup;
        string setupName = FromWide(vueSetupName);
        if (fromLib)
        {
            setup = Bentley.RenderSetup.View.MainPanel.Instance.ViewModel.GetSetupFromDgnLib(setupName);
        }
        else
        {
            setup = Bentley.RenderSetup.View.MainPanel.Instance.ViewModel.GetSetupFromCurrentDgn(setupName);
        }
        return setup;
    }

    internal static unsafe void GetPropertyValue(RenderSetupToolWrapper* wrapper, char* vueSetupName, sbyte* propertyName, ulong* value, [MarshalAs(UnmanagedType.U1)] bool fromLib)
    {
        ulong result = 0ul;
        var setup = (Bentley.RenderSetup.ViewModel.RenderSetup)ToVue(wrapper, vueSetupName, fromLib);
        if (setup != null)
        {
            setup.GetPropertyValue(FromAnsi(propertyName), ref result);
        }
        *value = result;
    }

    internal static unsafe void GetPropertyValue(RenderSetupToolWrapper* wrapper, char* vueSetupName, sbyte* propertyName, float* value, [MarshalAs(UnmanagedType.U1)] bool fromLib)
    {
        float result = 0f;
        var setup = (Bentley.RenderSetup.ViewModel.RenderSetup)ToVue(wrapper, vueSetupName, fromLib);
        if (setup != null)
        {
            setup.GetPropertyValue(FromAnsi(propertyName), ref result);
        }
        *value = result;
    }

    internal static unsafe void GetPropertyValue(RenderSetupToolWrapper* wrapper, char* vueSetupName, sbyte* propertyName, double* value, [MarshalAs(UnmanagedType.U1)] bool fromLib)
    {
        double result = 0d;
        var setup = (Bentley.RenderSetup.ViewModel.RenderSetup)ToVue(wrapper, vueSetupName, fromLib);
        if (setup != null)
        {
            setup.GetPropertyValue(FromAnsi(propertyName), ref result);
        }
        *value = result;
    }

    internal static unsafe void GetPropertyValue(RenderSetupToolWrapper* wrapper, char* vueSetupName, sbyte* propertyName, bool* value, [MarshalAs(UnmanagedType.U1)] bool fromLib)
    {
        bool result = false;
        var setup = (Bentley.RenderSetup.ViewModel.RenderSetup)ToVue(wrapper, vueSetupName, fromLib);
        if (setup != null)
        {
            setup.GetPropertyValue(FromAnsi(propertyName), ref result);
        }
        *value = result;
    }

    internal static unsafe void GetPropertyValue(RenderSetupToolWrapper* wrapper, char* vueSetupName, sbyte* propertyName, uint* value, [MarshalAs(UnmanagedType.U1)] bool fromLib)
    {
        int result = 0;
        var setup = (Bentley.RenderSetup.ViewModel.RenderSetup)ToVue(wrapper, vueSetupName, fromLib);
        if (setup != null)
        {
            setup.GetPropertyValue(FromAnsi(propertyName), ref result);
        }
        *value = (uint)result;
    }

    internal static unsafe void GetPropertyValue(RenderSetupToolWrapper* wrapper, char* vueSetupName, sbyte* propertyName, char* value, ulong maxSize, [MarshalAs(UnmanagedType.U1)] bool fromLib)
    {
        string result = "";
        var setup = (Bentley.RenderSetup.ViewModel.RenderSetup)ToVue(wrapper, vueSetupName, fromLib);
        if (setup != null)
        {
            setup.GetPropertyValue(FromAnsi(propertyName), ref result);
        }
        ToRefString(result, value, maxSize);
    }

    internal static unsafe void UpdateVue(RenderSetupToolWrapper* wrapper, char* xmlPara)
    {
        Bentley.RenderSetup.View.MainPanel.ChangeVueModel(FromWide(xmlPara));
    }

    internal static unsafe void ClearPropertyBindings(RenderSetupToolWrapper* wrapper)
    {
        Bentley.RenderSetup.View.MainPanel.ClearAllViewModel();
    }

    internal static unsafe IRenderSetupToolWrapper* GetIRenderSetupToolWrapper()
    {
        return CreateRenderSetupToolWrapper();
    }

    internal static void DeleteIRenderSetupToolWrapperInstance()
    {
        DeleteRenderSetupToolWrapper();
    }
}

internal partial class EventHelper
{
    private unsafe EventHelper()
    {
        func_RenderSetupChanged = null;
    }

    public static EventHelper GetInstance()
    {
        if (s_eventHelper == null)
        {
            s_eventHelper = new EventHelper();
        }
        return s_eventHelper;
    }

    private static EventHelper s_eventHelper = null;
}

internal class ResourceMgr
{
    private static ResourceManager s_ResourceManager = null;

    public ResourceMgr()
    {
    }

    public static ResourceManager Resource
    {
        get
        {
            if (s_ResourceManager == null)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                s_ResourceManager = new ResourceManager("Localizable", assembly);
            }
            return s_ResourceManager;
        }
    }

    public static string GetLocalizedString(string key)
    {
        return Resource.GetString(key);
    }
}
