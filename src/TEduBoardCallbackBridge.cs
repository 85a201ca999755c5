/*
 * Forwards whiteboard events raised by native code to a managed ITEduBoardCallbackManaged object.
 * Native code is handed a pointer to a bridge, whose first field points to one shared table of
 * function pointers; each slot holds a Cdecl delegate that receives that bridge pointer first. The
 * delegate calls the bridge's method of the same name, which fetches the managed callback through
 * a GCHandle and passes every argument on unchanged. The expected order is: construct the bridge,
 * give native code its address, stop events, then call Dispose to release the handle.
 */
using System;
using System.Runtime.InteropServices;
namespace TEduBoardCSharp
{
    /// <summary>
    /// 将白板回调转发到托管回调接口 ITEduBoardCallbackManaged。
    /// </summary>
    internal unsafe struct TEduBoardCallbackBridge : IDisposable
    {
        /// <summary>
        /// The first field, so that native code sees the bridge as its TEduBoardCallback object and
        /// calls the entries of this table with the bridge first.
        /// </summary>
        private void** m_Vtbl;

        /// <summary>
        /// A struct reached through TEduBoardCallbackBridge* must have no managed reference fields,
        /// so the callback object is stored as a GCHandle. That handle also keeps the callback
        /// reachable while native code can still fire events.
        /// </summary>
        private GCHandle m_Callback;

        /// <summary>
        /// After this constructor the bridge's address can go to native code. It must stay at that
        /// address for as long as events may arrive, because every forwarder reads m_Callback
        /// through the pointer native code passes back.
        /// </summary>
        public TEduBoardCallbackBridge(ITEduBoardCallbackManaged callback)
        {
            // A null callback is accepted here and only fails, with a NullReferenceException,
            // when the first event is forwarded.
            m_Vtbl = s_Vtbl;
            // This allocates a Normal handle. It stays allocated, and keeps the callback object
            // alive, until Dispose frees it.
            m_Callback = GCHandle.Alloc(callback);
        }

        private ITEduBoardCallbackManaged Callback
        {
            // Every event resolves the callback here. If Dispose has already freed the handle,
            // reading Target throws InvalidOperationException instead of calling the interface.
            get { return (ITEduBoardCallbackManaged)m_Callback.Target; }
        }

        /// <summary>
        /// Each of the 25 methods is reached only through s_Forwarders, as self-&gt;method(...),
        /// and forwards to the interface method of the same name. Pointer arguments pass through
        /// unchanged, so their memory still belongs to the native caller.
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

        public void onTEBFileTranscodeProgress(sbyte* path, sbyte* errorCode, sbyte* errorMsg, global::TEduBoardTranscodeFileResult* result)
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

        public void onTEBFileUploadProgress(sbyte* path, int currentBytes, int totalBytes, int uploadSpeed, double percent)
        {
            Callback.onTEBFileUploadProgress(path, currentBytes, totalBytes, uploadSpeed, percent);
        }

        public void onTEBFileUploadStatus(sbyte* path, TEduBoardUploadStatus status, int errorCode, sbyte* errorMsg)
        {
            Callback.onTEBFileUploadStatus(path, status, errorCode, errorMsg);
        }

        /// <summary>
        /// IsAllocated turns a second Dispose on the same instance into a no-op, because Free
        /// clears this instance's handle. Call it only once native code can no longer call the
        /// table, or later events will fail in Callback.
        /// </summary>
        public void Dispose()
        {
            if (m_Callback.IsAllocated)
            {
                m_Callback.Free();
            }
        }

        /// <summary>
        /// Each delegate type describes one native slot signature, with the bridge pointer first
        /// and Cdecl as the calling convention. Events with identical signatures share a type:
        /// StringFn serves five slots and BoardListFn serves two.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void EventFn(TEduBoardCallbackBridge* self);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void StringFn(TEduBoardCallbackBridge* self, sbyte* text);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void TwoStringsFn(TEduBoardCallbackBridge* self, sbyte* first, sbyte* second);
        /// <summary>
        /// U1 marshals the flag as a single byte. Without it, a delegate parameter of type bool is
        /// marshalled as a 4-byte value and the undo/redo flags would be read from the wrong width.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BoolFn(TEduBoardCallbackBridge* self, [MarshalAs(UnmanagedType.U1)] bool value);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ErrorFn(TEduBoardCallbackBridge* self, TEduBoardErrorCode code, sbyte* msg);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void WarningFn(TEduBoardCallbackBridge* self, TEduBoardWarningCode code, sbyte* msg);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void OffscreenPaintFn(TEduBoardCallbackBridge* self, void* buffer, uint width, uint height, TEduBoardRect* dirtyRects, uint dirtyRectCount);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ImageStatusFn(TEduBoardCallbackBridge* self, sbyte* boardId, sbyte* url, TEduBoardImageStatus status);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BackgroundH5StatusFn(TEduBoardCallbackBridge* self, sbyte* boardId, sbyte* url, TEduBoardBackgroundH5Status status);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void BoardListFn(TEduBoardCallbackBridge* self, TEduBoardStringList* boardList, sbyte* fileId);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void GotoStepFn(TEduBoardCallbackBridge* self, uint currentStep, uint totalStep);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void FileTranscodeProgressFn(TEduBoardCallbackBridge* self, sbyte* path, sbyte* errorCode, sbyte* errorMsg, global::TEduBoardTranscodeFileResult* result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void VideoStatusFn(TEduBoardCallbackBridge* self, sbyte* fileId, TEduBoardVideoStatus status, double progress, double duration);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void H5FileStatusFn(TEduBoardCallbackBridge* self, sbyte* fileId, TEduBoardH5FileStatus status);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void FileUploadProgressFn(TEduBoardCallbackBridge* self, sbyte* path, int currentBytes, int totalBytes, int uploadSpeed, double percent);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void FileUploadStatusFn(TEduBoardCallbackBridge* self, sbyte* path, TEduBoardUploadStatus status, int errorCode, sbyte* errorMsg);

        /// <summary>
        /// One forwarder per method of ITEduBoardCallbackManaged, in its order. The static field
        /// keeps the delegates alive for as long as native code may call the table.
        /// </summary>
        private static readonly Delegate[] s_Forwarders =
        {
            new ErrorFn((self, code, msg) => self->onTEBError(code, msg)),
            new WarningFn((self, code, msg) => self->onTEBWarning(code, msg)),
            new EventFn(self => self->onTEBInit()),
            new EventFn(self => self->onTEBHistroyDataSyncCompleted()),
            new StringFn((self, data) => self->onTEBSyncData(data)),
            new BoolFn((self, canUndo) => self->onTEBUndoStatusChanged(canUndo)),
            new BoolFn((self, canRedo) => self->onTEBRedoStatusChanged(canRedo)),
            new EventFn(self => self->onTEBRectSelected()),
            new OffscreenPaintFn((self, buffer, width, height, dirtyRects, dirtyRectCount) => self->onTEBOffscreenPaint(buffer, width, height, dirtyRects, dirtyRectCount)),
            new ImageStatusFn((self, boardId, url, status) => self->onTEBImageStatusChanged(boardId, url, status)),
            new StringFn((self, url) => self->onTEBSetBackgroundImage(url)),
            new BackgroundH5StatusFn((self, boardId, url, status) => self->onTEBBackgroundH5StatusChanged(boardId, url, status)),
            new BoardListFn((self, boardList, fileId) => self->onTEBAddBoard(boardList, fileId)),
            new BoardListFn((self, boardList, fileId) => self->onTEBDeleteBoard(boardList, fileId)),
            new TwoStringsFn((self, boardId, fileId) => self->onTEBGotoBoard(boardId, fileId)),
            new GotoStepFn((self, currentStep, totalStep) => self->onTEBGotoStep(currentStep, totalStep)),
            new FileTranscodeProgressFn((self, path, errorCode, errorMsg, result) => self->onTEBFileTranscodeProgress(path, errorCode, errorMsg, result)),
            new StringFn((self, fileId) => self->onTEBAddTranscodeFile(fileId)),
            new StringFn((self, fileId) => self->onTEBAddImagesFile(fileId)),
            new VideoStatusFn((self, fileId, status, progress, duration) => self->onTEBVideoStatusChanged(fileId, status, progress, duration)),
            new H5FileStatusFn((self, fileId, status) => self->onTEBH5FileStatusChanged(fileId, status)),
            new StringFn((self, fileId) => self->onTEBDeleteFile(fileId)),
            new StringFn((self, fileId) => self->onTEBSwitchFile(fileId)),
            new FileUploadProgressFn((self, path, currentBytes, totalBytes, uploadSpeed, percent) => self->onTEBFileUploadProgress(path, currentBytes, totalBytes, uploadSpeed, percent)),
            new FileUploadStatusFn((self, path, status, errorCode, errorMsg) => self->onTEBFileUploadStatus(path, status, errorCode, errorMsg)),
        };

        /// <summary>
        /// The native table of the forwarders' entry points, built once and shared by every bridge.
        /// </summary>
        private static readonly void** s_Vtbl = buildVtbl();

        /// <summary>
        /// Static initializers run in textual order, so s_Forwarders is already populated when this
        /// runs from s_Vtbl's initializer. Moving s_Vtbl above s_Forwarders would make the array
        /// null here, and the type initializer would then fail.
        /// </summary>
        private static void** buildVtbl()
        {
            // The table holds one pointer-sized slot per forwarder. With the 25 forwarders that is
            // 25 × 8 = 200 bytes in a 64-bit process, or 25 × 4 = 100 bytes in a 32-bit one.
            var vtbl = (void**)Marshal.AllocHGlobal(s_Forwarders.Length * IntPtr.Size);
            // Slot n is simply the position of the delegate in s_Forwarders. Inserting, removing
            // or reordering an entry there shifts every later slot, so native code would then call
            // a different event with mismatched arguments.
            for (int n = 0; n < s_Forwarders.Length; ++n)
                vtbl[n] = Marshal.GetFunctionPointerForDelegate(s_Forwarders[n]).ToPointer();
            // The unmanaged memory and the delegates behind it both live for the whole process.
            // That lets a table pointer copied into any bridge remain callable.
            return vtbl;
        }
    }
}
