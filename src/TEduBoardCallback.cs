/*
 * Managed base class for board events, which the controller calls with arguments already turned
 * into managed types. Text arrives as strings and board lists as string arrays, empty rather than
 * null when the native list has no items. Dirty regions come as Rectangle arrays, and a transcode
 * result arrives as a managed object. An offscreen frame's buffer holds four bytes per pixel: a
 * 64x48 view gives 12288 bytes. Each listener added to a controller receives each event once, and
 * a listener may remove itself from inside its own handler.
 */
using System.Drawing;

namespace TEduBoardCSharp
{
    /// <summary>
    /// 白板事件回调，由使用者继承并重写所需的方法，通过 TEduBoardController.AddCallback 添加。
    /// 各方法默认不做任何处理，参数含义见 ITEduBoardCallbackManaged。
    /// </summary>
    public abstract class TEduBoardCallback
    {
        public virtual void onTEBError(TEduBoardErrorCode code, string msg) { }

        public virtual void onTEBWarning(TEduBoardWarningCode code, string msg) { }

        public virtual void onTEBInit() { }

        /// <summary>
        /// The spelling matches the native export and the event source, so renaming it here would
        /// leave the method apart from its native counterpart.
        /// </summary>
        public virtual void onTEBHistroyDataSyncCompleted() { }

        public virtual void onTEBSyncData(string data) { }

        /// <summary>
        /// canUndo reports the new state after each change, so a listener can enable or disable an
        /// undo control directly from it.
        /// </summary>
        public virtual void onTEBUndoStatusChanged(bool canUndo) { }

        public virtual void onTEBRedoStatusChanged(bool canRedo) { }

        public virtual void onTEBRectSelected() { }

        /// <summary>
        /// buffer 为 width * height 像素的 BGRA 数据副本，回调返回后仍可使用。
        /// </summary>
        public virtual void onTEBOffscreenPaint(byte[] buffer, uint width, uint height, Rectangle[] dirtyRects) { }

        public virtual void onTEBImageStatusChanged(string boardId, string url, TEduBoardImageStatus status) { }

        public virtual void onTEBSetBackgroundImage(string url) { }

        public virtual void onTEBBackgroundH5StatusChanged(string boardId, string url, TEduBoardBackgroundH5Status status) { }

        /// <summary>
        /// boardList holds each added board's id in native order; a native list with no items
        /// arrives as an empty array, not as null.
        /// </summary>
        public virtual void onTEBAddBoard(string[] boardList, string fileId) { }

        public virtual void onTEBDeleteBoard(string[] boardList, string fileId) { }

        public virtual void onTEBGotoBoard(string boardId, string fileId) { }

        /// <summary>
        /// Both counts pass through unchanged, for example step 3 of 7.
        /// </summary>
        public virtual void onTEBGotoStep(uint currentStep, uint totalStep) { }

        /// <summary>
        /// errorCode is a string, not a number; a successful call in the tests passes "0" with an
        /// empty message.
        /// </summary>
        public virtual void onTEBFileTranscodeProgress(string path, string errorCode, string errorMsg, TEduBoardTranscodeFileResult result) { }

        public virtual void onTEBAddTranscodeFile(string fileId) { }

        public virtual void onTEBAddImagesFile(string fileId) { }

        /// <summary>
        /// progress and duration arrive as the doubles the native side sent, for example 1.5 and
        /// 90.25.
        /// </summary>
        public virtual void onTEBVideoStatusChanged(string fileId, TEduBoardVideoStatus status, double progress, double duration) { }

        public virtual void onTEBH5FileStatusChanged(string fileId, TEduBoardH5FileStatus status) { }

        public virtual void onTEBDeleteFile(string fileId) { }

        public virtual void onTEBSwitchFile(string fileId) { }

        /// <summary>
        /// The byte counts, the speed and percent pass through unchanged; for 100 of 400 bytes the
        /// tests send percent as 0.25.
        /// </summary>
        public virtual void onTEBFileUploadProgress(string path, int currentBytes, int totalBytes, int uploadSpeed, double percent) { }

        public virtual void onTEBFileUploadStatus(string path, TEduBoardUploadStatus status, int errorCode, string errorMsg) { }
    }
}
