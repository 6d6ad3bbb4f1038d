internal partial class EventHelper
{
    /// <summary>
    /// Host callback for setup changes; null means none is registered.
    /// </summary>
    internal unsafe delegate* unmanaged[Cdecl]<void> func_RenderSetupChanged;

    internal unsafe void RenderSetupChanged()
    {
        if (func_RenderSetupChanged != null)
        {
            func_RenderSetupChanged();
        }
    }
}
