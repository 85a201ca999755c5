using System;
using System.Runtime.InteropServices;
namespace TEduBoardCSharp
{
    /// <summary>
    /// 将白板回调转发到托管回调接口 ITEduBoardCallbackManaged。
    /// </summary>
    internal unsafe class TEduBoardCallbackBridge : IDisposable
    {
        /// <summary>
        /// A Normal (strong) handle keeps the callback object from being collected while the handle
        /// is allocated, even when nothing else references it. It does not pin the object.
        /// </summary>
        private GCHandle m_Callback;

        public TEduBoardCallbackBridge(ITEduBoardCallbackManaged callback)
        {
            // Allocating with null and then assigning Target gives the same Normal handle as
            // Alloc(callback). A null callback is accepted here and only fails, with a
            // NullReferenceException, when the first event is forwarded.
            m_Callback = GCHandle.Alloc(null);
            m_Callback.Target = callback;
        }

        /// <summary>
        /// The handle is read on every event. Once Dispose has freed it, any later event throws
        /// InvalidOperationException instead of reaching the callback.
        /// </summary>
        private ITEduBoardCallbackManaged Callback
        {
            get { return (ITEduBoardCallbackManaged)m_Callback.Target; }
        }

        /// <summary>
        /// Every forwarder passes its pointers through unchanged and copies nothing, so the
        /// receiver sees the same native memory the caller passed.
        /// </summary>
        public void onTEBError(TEduBoardErrorCode code, sbyte* msg)
        {
            Callback.onTEBError(code, msg);
        }

        public void onTEBWarning(TEduBoardWarningCode code, sbyte* msg)
        {
            Callback.onTEBWarning(code, msg);
        }

        public void onTEBInit()
        {
            Callback.onTEBInit();
        }

        public void onTEBHistroyDataSyncCompleted()
        {
            Callback.onTEBHistroyDataSyncCompleted();
        }

        public void onTEBSyncData(sbyte* data)
        {
            Callback.onTEBSyncData(data);
        }

        public void onTEBUndoStatusChanged(bool canUndo)
        {
            Callback.onTEBUndoStatusChanged(canUndo);
        }

        public void onTEBRedoStatusChanged(bool canRedo)
        {
            Callback.onTEBRedoStatusChanged(canRedo);
        }

        public void onTEBRectSelected()
        {
            Callback.onTEBRectSelected();
        }

        /// <summary>
        /// The buffer holds width * height * 4 bytes of BGRA, so 800 x 600 is 1,920,000 bytes.
        /// dirtyRects points to dirtyRectCount entries, which are valid only during this call.
        /// </summary>
        public void onTEBOffscreenPaint(void* buffer, uint width, uint height, TEduBoardRect* dirtyRects, uint dirtyRectCount)
        {
            Callback.onTEBOffscreenPaint(buffer, width, height, dirtyRects, dirtyRectCount);
        }

        public void onTEBImageStatusChanged(sbyte* boardId, sbyte* url, TEduBoardImageStatus status)
        {
            Callback.onTEBImageStatusChanged(boardId, url, status);
        }

        public void onTEBSetBackgroundImage(sbyte* url)
        {
            Callback.onTEBSetBackgroundImage(url);
        }

        public void onTEBBackgroundH5StatusChanged(sbyte* boardId, sbyte* url, TEduBoardBackgroundH5Status status)
        {
            Callback.onTEBBackgroundH5StatusChanged(boardId, url, status);
        }

        public void onTEBAddBoard(TEduBoardStringList* boardList, sbyte* fileId)
        {
            Callback.onTEBAddBoard(boardList, fileId);
        }

        public void onTEBDeleteBoard(TEduBoardStringList* boardList, sbyte* fileId)
        {
            Callback.onTEBDeleteBoard(boardList, fileId);
        }

        public void onTEBGotoBoard(sbyte* boardId, sbyte* fileId)
        {
            Callback.onTEBGotoBoard(boardId, fileId);
        }

        public void onTEBGotoStep(uint currentStep, uint totalStep)
        {
            Callback.onTEBGotoStep(currentStep, totalStep);
        }

        public void onTEBFileTranscodeProgress(sbyte* path, sbyte* errorCode, sbyte* errorMsg, TEduBoardTranscodeFileResult* result)
        {
            Callback.onTEBFileTranscodeProgress(path, errorCode, errorMsg, result);
        }

        public void onTEBAddTranscodeFile(sbyte* fileId)
        {
            Callback.onTEBAddTranscodeFile(fileId);
        }

        public void onTEBAddImagesFile(sbyte* fileId)
        {
            Callback.onTEBAddImagesFile(fileId);
        }

        public void onTEBVideoStatusChanged(sbyte* fileId, TEduBoardVideoStatus status, double progress, double duration)
        {
            Callback.onTEBVideoStatusChanged(fileId, status, progress, duration);
        }

        public void onTEBH5FileStatusChanged(sbyte* fileId, TEduBoardH5FileStatus status)
        {
            Callback.onTEBH5FileStatusChanged(fileId, status);
        }

        public void onTEBDeleteFile(sbyte* fileId)
        {
            Callback.onTEBDeleteFile(fileId);
        }

        public void onTEBSwitchFile(sbyte* fileId)
        {
            Callback.onTEBSwitchFile(fileId);
        }

        public void onTEBFileUploadProgress(sbyte* fileId, int currentBytes, int totalBytes, int uploadSpeed, double percent)
        {
            Callback.onTEBFileUploadProgress(fileId, currentBytes, totalBytes, uploadSpeed, percent);
        }

        public void onTEBFileUploadStatus(sbyte* fileId, TEduBoardUploadStatus status, int errorCode, sbyte* errorMsg)
        {
            Callback.onTEBFileUploadStatus(fileId, status, errorCode, errorMsg);
        }

        /// <summary>
        /// Free is called on the field itself, so IsAllocated is false afterwards and a second
        /// Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_Callback.IsAllocated)
            {
                m_Callback.Free();
            }
        }
    }
}
