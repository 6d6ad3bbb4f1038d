/*
 * Allocates one process-wide wrapper on the native heap on first request and hands it out as its
 * interface pointer. The cast works because Interface is the struct's only field, so both share
 * one address.
 */
using System.Runtime.InteropServices;

internal unsafe struct IRenderSetupToolWrapper
{
    public void* vtable;
}

internal struct RenderSetupToolWrapper
{
    public IRenderSetupToolWrapper Interface;
}

internal partial class RenderSetupToolInterop
{
    internal static unsafe RenderSetupToolWrapper* s_renderSetupToolWrapper = null;

    internal static unsafe IRenderSetupToolWrapper* CreateRenderSetupToolWrapper()
    {
        // Later calls return the same pointer until the static is set back to null.
        if (s_renderSetupToolWrapper == null)
        {
            s_renderSetupToolWrapper = (RenderSetupToolWrapper*)Marshal.AllocHGlobal(sizeof(RenderSetupToolWrapper));
            *s_renderSetupToolWrapper = new RenderSetupToolWrapper();
        }
        return (IRenderSetupToolWrapper*)s_renderSetupToolWrapper;
    }
}
