/*
 * Exercises the interop entry points against one fixed setups document: the wrapper's lifetime,
 * copying strings into caller buffers, choosing and switching the current setup, typed property
 * reads and clearing. Every call passes null as the wrapper and works through shared static state,
 * so each test that reads setups first loads the document with UpdateVue. Strings go in as
 * null-terminated UTF-16 through fixed, and property names as ANSI blocks on the native heap.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public unsafe class RenderSetupToolInteropTests
{
    /// <summary>
    /// Draft is first under Dgn, so it becomes current after loading; Studio exists only under
    /// DgnLib, which the library lookup test depends on.
    /// </summary>
    private const string Setups =
        "<RenderSetups><Dgn><RenderSetup Name='Draft' Samples='16' Gamma='2.2' Shadows='true' Output='draft.png'/>" +
        "<RenderSetup Name='Final' Samples='256'/></Dgn><DgnLib><RenderSetup Name='Studio' Samples='64'/></DgnLib></RenderSetups>";

    private delegate void RenderSetupChanged();

    private static int s_changes;
    /// <summary>
    /// Static so the delegate stays alive while its function pointer is registered; it counts
    /// change notifications.
    /// </summary>
    private static readonly RenderSetupChanged s_onChanged = () => s_changes++;

    private static void UpdateVue(string xml)
    {
        fixed (char* text = xml)
        {
            RenderSetupToolInterop.UpdateVue(null, text);
        }
    }

    private static string CurrentSetupName()
    {
        char* buffer = stackalloc char[32];
        return new string(RenderSetupToolInterop.GetCurrentSetupName(null, buffer, 32));
    }

    private static sbyte* Ansi(string text)
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(text);
    }

    [Fact]
    public void WrapperLivesUntilDeleted()
    {
        IRenderSetupToolWrapper* wrapper = RenderSetupToolInterop.GetIRenderSetupToolWrapper();
        Assert.True(wrapper != null && wrapper == RenderSetupToolInterop.GetIRenderSetupToolWrapper());
        RenderSetupToolInterop.DeleteIRenderSetupToolWrapperInstance();
        Assert.True(RenderSetupToolInterop.s_renderSetupToolWrapper == null);
    }

    [Fact]
    public void GetLocalizedStringCopiesIntoTheHostBuffer()
    {
        char* buffer = stackalloc char[32];
        fixed (char* key = "Title_RenderSetup")
        {
            Assert.Equal("Render Setup", new string(RenderSetupToolInterop.GetLocalizedString(null, key, buffer, 32)));
        }
        fixed (char* key = "Unknown")
        {
            Assert.Equal("", new string(RenderSetupToolInterop.GetLocalizedString(null, key, buffer, 32)));
        }
    }

    [Fact]
    public void ToRefStringCopiesUpToMaxLenWithTheTerminator()
    {
        sbyte* ansi = stackalloc sbyte[4];
        char* wide = stackalloc char[4];
        // With maxLen 4 only three chars fit before the terminator, so "Draft" comes back as
        // "Dra".
        RenderSetupToolInterop.ToRefString("Draft", ansi, 4);
        RenderSetupToolInterop.ToRefString("Draft", wide, 4);
        Assert.Equal("Dra", new string(ansi));
        Assert.Equal("Dra", new string(wide));
        // A shorter source stops at its own terminator.
        RenderSetupToolInterop.ToRefString("Go", wide, 4);
        Assert.Equal("Go", new string(wide));
        // A null source writes an empty string.
        RenderSetupToolInterop.ToRefString(null, ansi, 4);
        Assert.Equal("", new string(ansi));
    }

    [Fact]
    public void UpdateVueMakesTheFirstDgnSetupCurrent()
    {
        UpdateVue(Setups);
        Assert.Equal("Draft", CurrentSetupName());
    }

    [Fact]
    public void SetCurrentSetupChangesTheSetupAndTellsTheHost()
    {
        UpdateVue(Setups);
        // Registered only around the switch and cleared right after, so no other call bumps the
        // count.
        EventHelper.GetInstance().func_RenderSetupChanged = (delegate* unmanaged[Cdecl]<void>)Marshal.GetFunctionPointerForDelegate(s_onChanged);
        fixed (char* final = "Final")
        {
            RenderSetupToolInterop.SetCurrentSetup(null, final);
        }
        EventHelper.GetInstance().func_RenderSetupChanged = null;
        Assert.Equal("Final", CurrentSetupName());
        Assert.Equal(1, s_changes);
    }

    [Fact]
    public void GetPropertyValueReadsEachTypeWithTheInvariantCulture()
    {
        UpdateVue(Setups);
        // de-DE reads "2.2" differently, so this checks that the reads use the invariant culture;
        // the culture is restored before the asserts.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        ulong samples;
        uint samplesAsUInt;
        float gammaAsFloat;
        double gamma;
        bool shadows;
        char* output = stackalloc char[32];
        fixed (char* draft = "Draft")
        {
            // The same Samples text is read as ulong and as uint, and Gamma as float and as
            // double, to cover each overload.
            RenderSetupToolInterop.GetPropertyValue(null, draft, Ansi("Samples"), &samples, false);
            RenderSetupToolInterop.GetPropertyValue(null, draft, Ansi("Samples"), &samplesAsUInt, false);
            RenderSetupToolInterop.GetPropertyValue(null, draft, Ansi("Gamma"), &gammaAsFloat, false);
            RenderSetupToolInterop.GetPropertyValue(null, draft, Ansi("Gamma"), &gamma, false);
            RenderSetupToolInterop.GetPropertyValue(null, draft, Ansi("Shadows"), &shadows, false);
            RenderSetupToolInterop.GetPropertyValue(null, draft, Ansi("Output"), output, 32, false);
        }
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(16ul, samples);
        Assert.Equal(16u, samplesAsUInt);
        Assert.Equal(2.2f, gammaAsFloat);
        Assert.Equal(2.2, gamma);
        Assert.True(shadows);
        Assert.Equal("draft.png", new string(output));
    }

    [Fact]
    public void GetPropertyValueReadsLibrarySetupsAndKeepsTheDefaultWhereNothingIsFound()
    {
        UpdateVue(Setups);
        ulong fromLib;
        ulong fromDgn;
        char* output = stackalloc char[32];
        fixed (char* studio = "Studio")
        {
            // true looks the name up among the DgnLib setups, where Studio has Samples 64.
            RenderSetupToolInterop.GetPropertyValue(null, studio, Ansi("Samples"), &fromLib, true);
            // false searches the drawing setups, which have no Studio, so the local keeps its
            // zero.
            RenderSetupToolInterop.GetPropertyValue(null, studio, Ansi("Samples"), &fromDgn, false);
            // Studio has no Output attribute, so the buffer receives an empty string.
            RenderSetupToolInterop.GetPropertyValue(null, studio, Ansi("Output"), output, 32, true);
        }
        Assert.Equal(64ul, fromLib);
        Assert.Equal(0ul, fromDgn);
        Assert.Equal("", new string(output));
    }

    [Fact]
    public void ClearPropertyBindingsDropsTheSetups()
    {
        UpdateVue(Setups);
        RenderSetupToolInterop.ClearPropertyBindings(null);
        fixed (char* draft = "Draft")
        {
            // After clearing, no setup is found under that name.
            Assert.Null(RenderSetupToolInterop.ToVue(null, draft, false));
        }
        // With no current setup the name comes back empty.
        Assert.Equal("", CurrentSetupName());
    }
}
