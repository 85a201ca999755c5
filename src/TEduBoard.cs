/*
 * Declares the raw native side of the board SDK. Empty structs serve only as pointer targets for
 * native window and controller handles. A callback struct carries just a pointer to a table of
 * functions. P/Invoke entry points cover the SDK and two user32 window functions. These types sit
 * in the global namespace, so inside namespace TEduBoardCSharp the same names resolve to the
 * managed classes and code there must write global:: to reach these.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 原生窗口句柄指向的窗口对象，只以指针形式使用。
/// </summary>
public struct HWND__
{
}

/// <summary>
/// 原生白板控制器，只以指针形式使用。
/// </summary>
internal struct TEduBoardController
{
}

/// <summary>
/// 原生白板回调对象：vtbl 依 ITEduBoardCallbackManaged 声明方法的顺序指向各回调函数，每个回调的第一个参数为回调对象本身。
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct TEduBoardCallback
{
    /// <summary>
    /// As the only field of a sequential struct, the table pointer sits at offset zero, so a
    /// TEduBoardCallback* addresses the same memory a C++ object with virtual functions would.
    /// </summary>
    public void** vtbl;
}

/// <summary>
/// 白板 SDK 与窗口函数的原生入口。
/// </summary>
internal static unsafe class NativeMethods
{
    /// <summary>
    /// The runtime resolves this bare name to the platform's library file, TEduBoard.dll on
    /// Windows; StandIn imports the same name and so reaches the same loaded module.
    /// </summary>
    private const string TEduBoardLib = "TEduBoard";

    /// <summary>
    /// Returns a native null-terminated byte string that the caller has to turn into a .NET string.
    /// </summary>
    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte* GetTEduBoardVersion();

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetTEduBoardLogFilePath(sbyte* path);

    /// <summary>
    /// U1 reads the result as a one-byte C++ bool; without it the marshaller would read a four-byte
    /// Win32 BOOL.
    /// </summary>
    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool EnableTEduBoardOffscreenRender(uint maxFps);

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void* GetTEduBoardRenderProcessHandler();

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern TEduBoardController* CreateTEduBoardController();

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void DestroyTEduBoardController(TEduBoardController* ctrl);

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void TEduBoardController_AddCallback(TEduBoardController* ctrl, TEduBoardCallback* cb);

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void TEduBoardController_RemoveCallback(TEduBoardController* ctrl, TEduBoardCallback* cb);

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern HWND__* TEduBoardController_GetBoardRenderView(TEduBoardController* ctrl);

    [DllImport(TEduBoardLib, CallingConvention = CallingConvention.Cdecl)]
    public static extern void TEduBoardController_SetBoardRenderViewPos(TEduBoardController* ctrl, int x, int y, int width, int height);

    /// <summary>
    /// SetParent returns the previous parent window, or null when it fails.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern HWND__* SetParent(HWND__* child, HWND__* newParent);

    /// <summary>
    /// The return value is nonzero when the window was visible before the call.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int ShowWindow(HWND__* hwnd, int cmdShow);
}
