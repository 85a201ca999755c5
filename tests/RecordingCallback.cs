/*
 * Records each board event it hears as one line of text: the event name without its onTEB prefix,
 * then each argument, joined by spaces. String arrays print as bracketed comma lists and
 * everything else through invariant-culture formatting. Enums therefore print by name, bools as
 * True or False, and doubles with a dot. The controller tests compare these lines with literal
 * expected strings, so any change to the format must be matched there.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace TEduBoardCSharp.Tests
{
    /// <summary>
    /// A listener that writes down each event it receives, with its arguments, as one line.
    /// </summary>
    internal class RecordingCallback : TEduBoardCallback
    {
        /// <summary>
        /// Lines are kept in arrival order; the tests compare the whole list or just its count.
        /// </summary>
        public readonly List<string> Events = new List<string>();

        /// <summary>
        /// Example: Record("GotoStep", 3u, 7u) gives "GotoStep 3 7". A null or empty argument
        /// formats as nothing, which leaves two spaces in a row.
        /// </summary>
        private void Record(string name, params object[] args)
        {
            Events.Add(string.Join(" ", new[] { name }.Concat(args.Select(a =>
                a is string[] list ? "[" + string.Join(",", list) + "]" : string.Format(CultureInfo.InvariantCulture, "{0}", a)))));
        }

        public override void onTEBError(TEduBoardErrorCode code, string msg) => Record("Error", code, msg);
        public override void onTEBWarning(TEduBoardWarningCode code, string msg) => Record("Warning", code, msg);
        public override void onTEBInit() => Record("Init");
        public override void onTEBHistroyDataSyncCompleted() => Record("HistroyDataSyncCompleted");
        public override void onTEBSyncData(string data) => Record("SyncData", data);
        /// <summary>
        /// The bool prints as True or False, as bool.ToString gives.
        /// </summary>
        public override void onTEBUndoStatusChanged(bool canUndo) => Record("UndoStatusChanged", canUndo);
        public override void onTEBRedoStatusChanged(bool canRedo) => Record("RedoStatusChanged", canRedo);
        public override void onTEBRectSelected() => Record("RectSelected");
        /// <summary>
        /// Prints "white" only when every byte is 0xFF. Dirty areas are joined with commas, so a
        /// full 64x48 frame gives "OffscreenPaint 64 48 12288 white {X=0,Y=0,Width=64,Height=48}".
        /// </summary>
        public override void onTEBOffscreenPaint(byte[] buffer, uint width, uint height, Rectangle[] dirtyRects) =>
            Record("OffscreenPaint", width, height, buffer.Length, buffer.All(b => b == 0xFF) ? "white" : "not white", string.Join(",", dirtyRects));
        public override void onTEBImageStatusChanged(string boardId, string url, TEduBoardImageStatus status) => Record("ImageStatusChanged", boardId, url, status);
        public override void onTEBSetBackgroundImage(string url) => Record("SetBackgroundImage", url);
        public override void onTEBBackgroundH5StatusChanged(string boardId, string url, TEduBoardBackgroundH5Status status) => Record("BackgroundH5StatusChanged", boardId, url, status);
        public override void onTEBAddBoard(string[] boardList, string fileId) => Record("AddBoard", boardList, fileId);
        public override void onTEBDeleteBoard(string[] boardList, string fileId) => Record("DeleteBoard", boardList, fileId);
        public override void onTEBGotoBoard(string boardId, string fileId) => Record("GotoBoard", boardId, fileId);
        public override void onTEBGotoStep(uint currentStep, uint totalStep) => Record("GotoStep", currentStep, totalStep);
        /// <summary>
        /// The transcode result is spread out in a fixed field order: taskId, status, progress,
        /// title, resolution, pages, url, thumbnailResolution, thumbnailUrl. The expected line in
        /// the test follows this same order.
        /// </summary>
        public override void onTEBFileTranscodeProgress(string path, string errorCode, string errorMsg, TEduBoardTranscodeFileResult r) =>
            Record("FileTranscodeProgress", path, errorCode, errorMsg, r.taskId, r.status, r.progress, r.title, r.resolution, r.pages, r.url, r.thumbnailResolution, r.thumbnailUrl);
        public override void onTEBAddTranscodeFile(string fileId) => Record("AddTranscodeFile", fileId);
        public override void onTEBAddImagesFile(string fileId) => Record("AddImagesFile", fileId);
        /// <summary>
        /// Invariant formatting keeps 1.5 and 90.25 unchanged whatever the machine's culture is.
        /// </summary>
        public override void onTEBVideoStatusChanged(string fileId, TEduBoardVideoStatus status, double progress, double duration) => Record("VideoStatusChanged", fileId, status, progress, duration);
        public override void onTEBH5FileStatusChanged(string fileId, TEduBoardH5FileStatus status) => Record("H5FileStatusChanged", fileId, status);
        public override void onTEBDeleteFile(string fileId) => Record("DeleteFile", fileId);
        public override void onTEBSwitchFile(string fileId) => Record("SwitchFile", fileId);
        public override void onTEBFileUploadProgress(string path, int currentBytes, int totalBytes, int uploadSpeed, double percent) => Record("FileUploadProgress", path, currentBytes, totalBytes, uploadSpeed, percent);
        public override void onTEBFileUploadStatus(string path, TEduBoardUploadStatus status, int errorCode, string errorMsg) => Record("FileUploadStatus", path, status, errorCode, errorMsg);
    }
}
