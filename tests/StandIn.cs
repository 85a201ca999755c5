/*
 * Imports the library's event-raising exports for the tests. Each call fires one board event with
 * the given arguments into every callback of every live controller. Strings use the default
 * P/Invoke marshalling, ANSI, so each arrives as a null-terminated byte string. The board list and
 * transcode events take pointers to native structs, which the caller builds and must keep valid
 * for the length of the call.
 */
using System.Runtime.InteropServices;

namespace TEduBoardCSharp.Tests
{
    /// <summary>
    /// The SDK stand-in's event source: each call raises that event on every callback of every live
    /// controller, playing the part of the board's users, files and cloud.
    /// </summary>
    internal static unsafe class StandIn
    {
        /// <summary>
        /// The same library name as NativeMethods loads the same module once per process, so events
        /// raised here reach the controllers that the wrapper created.
        /// </summary>
        private const string Lib = "TEduBoard";

        /// <summary>
        /// The enum crosses as its underlying integer, and the listener gets it back as the same
        /// named value.
        /// </summary>
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBError(TEduBoardErrorCode code, string msg);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBWarning(TEduBoardWarningCode code, string msg);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBInit();
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBHistroyDataSyncCompleted();
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBSyncData(string data);
        /// <summary>
        /// U1 passes the bool as a single byte, matching the one-byte bool that
        /// EnableTEduBoardOffscreenRender returns.
        /// </summary>
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBUndoStatusChanged([MarshalAs(UnmanagedType.U1)] bool canUndo);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBRedoStatusChanged([MarshalAs(UnmanagedType.U1)] bool canRedo);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBRectSelected();
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBImageStatusChanged(string boardId, string url, TEduBoardImageStatus status);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBSetBackgroundImage(string url);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBBackgroundH5StatusChanged(string boardId, string url, TEduBoardBackgroundH5Status status);
        /// <summary>
        /// global:: is needed because inside namespace TEduBoardCSharp.Tests the bare name would
        /// find the managed type; the list's arr points at size string pointers.
        /// </summary>
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBAddBoard(global::TEduBoardStringList* boardList, string fileId);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBDeleteBoard(global::TEduBoardStringList* boardList, string fileId);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBGotoBoard(string boardId, string fileId);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBGotoStep(uint currentStep, uint totalStep);
        /// <summary>
        /// The result is the native struct with fixed byte buffers for its text fields, which the
        /// caller fills with terminated strings.
        /// </summary>
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBFileTranscodeProgress(string path, string errorCode, string errorMsg, global::TEduBoardTranscodeFileResult* result);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBAddTranscodeFile(string fileId);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBAddImagesFile(string fileId);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBVideoStatusChanged(string fileId, TEduBoardVideoStatus status, double progress, double duration);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBH5FileStatusChanged(string fileId, TEduBoardH5FileStatus status);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBDeleteFile(string fileId);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBSwitchFile(string fileId);
        /// <summary>
        /// The values pass through as given; for example, 100, 400, 50 and 0.25 must come back
        /// unchanged.
        /// </summary>
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBFileUploadProgress(string path, int currentBytes, int totalBytes, int uploadSpeed, double percent);
        [DllImport(Lib)] public static extern void TEduBoardStandIn_onTEBFileUploadStatus(string path, TEduBoardUploadStatus status, int errorCode, string errorMsg);
    }
}
