namespace TEduBoardCSharp
{
    /// <summary>
    /// 白板回调接口，由托管代码实现，白板事件通过 TEduBoardCallbackBridge 转发到此接口。
    /// </summary>
    public unsafe interface ITEduBoardCallbackManaged
    {

        /// <summary>
        /// 白板出现错误
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="msg">错误信息</param>
        void onTEBError(TEduBoardErrorCode code, sbyte* msg);

        /// <summary>
        /// 白板出现警告
        /// </summary>
        /// <param name="code">警告代码</param>
        /// <param name="msg">警告信息</param>
        void onTEBWarning(TEduBoardWarningCode code, sbyte* msg);

        /// <summary>
        /// 白板初始化完成通知
        /// </summary>
        void onTEBInit();

        /// <summary>
        /// 白板加载历史同步数据完成
        /// </summary>
        void onTEBHistroyDataSyncCompleted();

        /// <summary>
        /// 白板用户操作后同步数据通知
        /// </summary>
        /// <param name="data">白板同步数据（JSON 格式字符串）</param>
        void onTEBSyncData(sbyte* data);

        /// <summary>
        /// 可撤销状态通知
        /// </summary>
        /// <param name="canUndo">当前是否可撤销</param>
        void onTEBUndoStatusChanged(bool canUndo);

        /// <summary>
        /// 可重做状态通知
        /// </summary>
        /// <param name="canRedo">当前是否可重做</param>
        void onTEBRedoStatusChanged(bool canRedo);

        /// <summary>
        /// 框选完成通知
        /// </summary>
        void onTEBRectSelected();

        /// <summary>
        /// 离屏模式下，当白板内容可见区域发生变化时会回调该函数。
        /// 参考：https://github.com/chromiumembedded/cef/blob/3991/include/cef_render_handler.h
        /// 
        /// 注意：
        /// 
        /// 所有参数的生命周期只在回调函数中有效，请勿在用户线程中使用该数据。
        /// </summary>
        /// <param name="buffer">BGRA 32 位的填充缓冲区</param>
        /// <param name="width">缓冲区的宽（像素）</param>
        /// <param name="height">缓冲区的高（像素）</param>
        /// <param name="dirtyRects">字段更新区域</param>
        /// <param name="dirtyRectCount">dirty_rects 数量</param>
        void onTEBOffscreenPaint(void* buffer, uint width, uint height, TEduBoardRect* dirtyRects, uint dirtyRectCount);

        /// <summary>
        /// 插入图片资源加载状态变更通知
        /// </summary>
        /// <param name="boardId">白板页 ID</param>
        /// <param name="url">	图片 URL</param>
        /// <param name="status">图片加载状态</param>
        void onTEBImageStatusChanged(sbyte* boardId, sbyte* url, TEduBoardImageStatus status);

        /// <summary>
        /// 背景图加载状态变更通知
        /// </summary>
        void onTEBSetBackgroundImage(sbyte* url);

        /// <summary>
        /// 背景 H5 加载状态变更通知
        /// </summary>
        /// <param name="boardId">白板页 ID</param>
        /// <param name="url">背景 H5 文件 URL</param>
        /// <param name="status">H5 加载状态</param>
        void onTEBBackgroundH5StatusChanged(sbyte* boardId, sbyte* url, TEduBoardBackgroundH5Status status);

        /// <summary>
        /// 白板页添加成功
        /// </summary>
        /// <param name="boardList">多白板 id 列表（一个 fileId 下可能有多个白板页）</param>
        /// <param name="fileId">文件 id（白板文件，H5，GIF，图片 等）</param>
        void onTEBAddBoard(TEduBoardStringList* boardList, sbyte* fileId);

        /// <summary>
        /// 白板页被删除通知
        /// </summary>
        /// <param name="boardList">被删除的白板页 Id 列表</param>
        /// <param name="fileId">被删除的文件 id</param>
        void onTEBDeleteBoard(TEduBoardStringList* boardList, sbyte* fileId);

        /// <summary>
        /// 跳转白板页回调
        /// </summary>
        /// <param name="boardId">白板页 Id</param>
        /// <param name="fileId">文件 id</param>
        void onTEBGotoBoard(sbyte* boardId, sbyte* fileId);

        /// <summary>
        /// 白板上 H5 文件发生翻页
        /// </summary>
        /// <param name="currentStep">当前子步骤</param>
        /// <param name="totalStep">总子步骤数</param>
        void onTEBGotoStep(uint currentStep, uint totalStep);

        /// <summary>
        /// 文件转码进度通知
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="errorCode">转码失败时的错误码</param>
        /// <param name="errorMsg">转码失败时的原因</param>
        /// <param name="result">文件转码结果，参考： <see cref="TEduBoardTranscodeFileResult" /></param>
        void onTEBFileTranscodeProgress(sbyte* path, sbyte* errorCode, sbyte* errorMsg, global::TEduBoardTranscodeFileResult* result);

        /// <summary>
        /// 文件转码成功通知（未分页的 H5 和视频类型文件）
        /// </summary>
        void onTEBAddTranscodeFile(sbyte* fileId);

        /// <summary>
        /// 同步文件已添加回调
        /// 
        /// 上传文件并转码成功，且白板初始化成功后，触发该回调。
        /// </summary>
        /// <param name="fileId">同步文件 ID</param>
        void onTEBAddImagesFile(sbyte* fileId);


        /// <summary>
        /// 视频状态变更回调
        /// </summary>
        /// <param name="fileId">文件 id（参考 TEBAddTranscodeFile 的返回值）</param>
        /// <param name="status">视频当前的状态</param>
        /// <param name="progress">视频当前播放进度</param>
        /// <param name="duration">视频总播放时长</param>
        void onTEBVideoStatusChanged(sbyte* fileId, TEduBoardVideoStatus status, double progress, double duration);

        /// <summary>
        /// H5 文件状态变化回调
        /// </summary>
        /// <param name="fileId">对应 H5 的 fileId。</param>
        /// <param name="status">H5 加载状态。</param>
        void onTEBH5FileStatusChanged(sbyte* fileId, TEduBoardH5FileStatus status);

        /// <summary>
        /// 文件被删除通知
        /// </summary>
        /// <param name="fileId">文件 id（参考 TEBAddTranscodeFile 的返回值）</param>
        void onTEBDeleteFile(sbyte* fileId);

        /// <summary>
        /// 切换文件回调
        /// </summary>
        /// <param name="fileId">文件 Id</param>
        void onTEBSwitchFile(sbyte* fileId);

        /// <summary>
        /// 文件上传进度回调
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="currentBytes">当前已上传的字节数</param>
        /// <param name="totalBytes">当前文件需上传的总字节数</param>
        /// <param name="uploadSpeed">上传进度</param>
        /// <param name="percent">上传百分比</param>
        void onTEBFileUploadProgress(sbyte* path, int currentBytes, int totalBytes, int uploadSpeed, double percent);

        /// <summary>
        /// 文件上传状态回调
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="status">上传状态</param>
        /// <param name="errorCode">上传失败的错误码</param>
        /// <param name="errorMsg">上传失败的原因</param>
        void onTEBFileUploadStatus(sbyte* path, TEduBoardUploadStatus status, int errorCode, sbyte* errorMsg);

    };
}
