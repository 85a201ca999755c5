/*
 * Wraps a native whiteboard controller for Windows Forms and supplies plain parameter and result
 * types that carry settings and event data. TEduBoardController creates a TEduBoardCallbackManager
 * first, then creates the native controller and registers the manager's unmanaged bridge as its
 * callback. Native events arrive through the bridge at the manager's onTEB methods. Each of these
 * turns raw pointers into strings, arrays or managed objects and passes them to every registered
 * TEduBoardCallback. TEduBoardRenderView hosts the native board window inside a Control and
 * forwards size changes back to the controller. On disposal the view detaches that window, then
 * the native callback is removed and the controller destroyed, and only after that is the bridge
 * memory freed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#pragma warning disable CS1591

namespace TEduBoardCSharp
{
    /// <summary>
    /// 白板工具类型
    /// </summary>
    public enum TEduBoardToolType { NONE, MOUSE, PEN, ERASER, TEXT, LINE }

    /// <summary>
    /// 动态PPT加载模式
    /// </summary>
    public enum TEduBoardContentFitMode { NONE, INIT, ASYNC }

    /// <summary>
    /// 文字样式
    /// </summary>
    public enum TEduBoardTextStyle { NORMAL }

    /// <summary>
    /// 线条类型
    /// </summary>
    public enum TEduBoardLineType { SOLID }

    /// <summary>
    /// 箭头类型
    /// </summary>
    public enum TEduBoardArrowType { NONE }

    /// <summary>
    /// 文件转码状态
    /// </summary>
    public enum TEduBoardFileTranscodeStatus { CREATED }

    /// <summary>
    /// 其中sdkAppId，userId和userSig是您在云服务网站上注册并创建应用之后得到的信息。
    /// 
    /// SDKAppID是应用的标识，相当于应用的ID，云服务会使用此参数进行计费统计。
    /// 
    /// 用户账号的UserID类型是String，使用UTF-8编码。
    /// </summary>
    public class TEduBoardAuthParam
    {
        /// <summary>
        /// Copies the three credentials as given; no check is made here for a zero app id or empty
        /// strings.
        /// </summary>
        public TEduBoardAuthParam(uint sdkAppId, string userId, string userSig)
        {
            this.sdkAppId = sdkAppId;
            this.userId = userId;
            this.userSig = userSig;
        }
        /// <summary>
        /// Gives a zero app id and empty user strings, so a caller must fill all three fields
        /// before they are usable.
        /// </summary>
        public TEduBoardAuthParam()
        {
            sdkAppId = 0;
            userId = "";
            userSig = "";
        }

        /// <summary>
        /// 应用编号
        /// </summary>
        public uint sdkAppId;
        /// <summary>
        /// 用户账号ID, 必填
        /// </summary>
        public String userId;
        /// <summary>
        /// 用于验证当前用户的票据, 调用TLS SDK返回的userSig
        /// </summary>
        public String userSig;
    };
    /// <summary>
    /// 白板初始化参数，所有参数都有默认值
    /// </summary>
    public class TEduBoardInitParam
    {
        /// <summary>
        /// Sets every field to a default, so a fresh instance can be used unchanged; experimental
        /// is the only field left null.
        /// </summary>
        public TEduBoardInitParam()
        {
            progressEnable = false;
            progressBarUrl = "";
            ratio = "16:9";
            drawEnable = true;
            globalBackgroundColor = Color.FromArgb(255, 255, 255, 255);
            toolType = TEduBoardToolType.MOUSE;
            brushColor = Color.FromArgb(255, 255, 0, 0);
            // By the brushThin field's rule that the value is the pen width times 100, 100 stands
            // for a width of 1.0, and the documented range [0.1, 5] maps to 10..500.
            brushThin = 100;
            textColor = Color.FromArgb(255, 0, 0, 0);
            textSize = 320;
            textStyle = TEduBoardTextStyle.NORMAL;
            timSync = true;
            dataSyncEnable = true;
            preloadDepth = 5;
            smoothLevel = 0.1;
            contentFitMode = TEduBoardContentFitMode.NONE;
            experimental = null;
        }
        /// <summary>
        /// 进度条开启状态，false：关闭(默认), true：开启
        /// </summary>
        public bool progressEnable;
        /// <summary>
        /// 进度条样式 URL
        /// </summary>
        public string progressBarUrl;
        /// <summary>
        /// 白板缩放比例
        /// </summary>
        public string ratio;
        /// <summary>
        /// 是否允许使用白板绘制功能，true：允许，false：禁用
        /// 绘制功能包括：使用智能笔、直线工具、多边形工具或矩形工具等工具直接在白板上绘制。绘制功能包括私有绘制（本地绘制的内容在远端不可见）和公有绘制（本地绘制的内容在远端可见）
        /// </summary>
        public bool drawEnable;
        /// <summary>
        /// 白板背景区域颜色，可以通过 SetGlobalBackgroundColor 方法更新
        /// </summary>
        public Color globalBackgroundColor;
        /// <summary>
        /// 当前工具类型，NONE：不做任何操作，MOUSE：鼠标工具，PEN：画笔工具，ERASER：橡皮擦工具，TEXT：文本工具，LINE：通用直线工具
        /// </summary>
        public TEduBoardToolType toolType;
        /// <summary>
        /// 当前画笔的颜色，可以通过 SetBrushColor 方法更新
        /// </summary>
        public Color brushColor;
        /// <summary>
        /// 当前画笔粗细，可以通过 SetBrushThin 方法更新，初始化代码中的 brushThin 值为实际笔宽乘100。实际笔宽范围[0.1,5]。
        /// </summary>
        public uint brushThin;
        /// <summary>
        /// 当前文本的颜色，可以通过 SetTextColor 方法更新
        /// </summary>
        public Color textColor;
        /// <summary>
        /// 当前文本大小，可以通过 SetTextSize 方法更新
        /// </summary>
        public uint textSize;
        /// <summary>
        /// 文字样式，可以通过 SetTextStyle 方法更新，包含粗体和斜体字
        /// </summary>
        public TEduBoardTextStyle textStyle;
        /// <summary>
        /// 是否同步大小进度: true-开启同步白板与视频大小进度, false-不使用同步白板与视频大小进度
        /// </summary>
        public bool timSync;
        /// <summary>
        ///  是否同步白板：false-不同步绘制数据 true-同步绘制数据
        /// </summary>
        public bool dataSyncEnable;
        /// <summary>
        /// 深度预加载资源（这个参数预计在 v2.8.1 版本之后会废弃：）
        /// 分为 0 级，1 级，以及预加载深度和【 加载策略】 2 种情况
        /// 0 级：不做深度预加载
        /// 1 级：不做深度预加载
        /// 预加载深度为 n：向前加载n个页面（表示加载当前页与当前页的后 n 页，比如当前为第 2 页 深度为 2，则会加载第 2 页，第 3 页，第 4 页的文件）
        /// 加载策略：当当前页窗口变为激活状态（ isActive = ture ）时，预加载才会开始，变为非激活状态会取消本次预加载（此状态变化与翻到下一页无关）。若预加载进行中，快速上下翻页或者同时有很多个文件需要预加载，可以让预加载速度变慢，影响比较小（目前下载资源的最大并发是 2，如翻页过快预加载需要排队等待，所以速度会变慢）
        /// 默认值 5
        /// </summary>
        public uint preloadDepth;
        /// <summary>
        /// 亚像素进行优化，用于提升墨迹绘制时手轮廓的平滑度
        /// </summary>
        public double smoothLevel;
        /// <summary>
        /// 关闭或者开启动态PPT加载模式，NONE：不加载动态ppt（默认），INIT：初始化时短整个画布尺寸，ASYNC：当d-ppt被加载时调整白板适配其尺寸
        /// </summary>
        public TEduBoardContentFitMode contentFitMode;
        /// <summary>
        /// 实验性 API JSON 选项，具体参见 TEduBoard官网专栏 ，当前暂无可用实验性功能
        /// </summary>
        public String experimental;
    }

    /// <summary>
    /// 线的样式
    /// </summary>
    public class TEduBoardLineStyle
    {
        /// <summary>
        /// 线条类型
        /// </summary>
        public TEduBoardLineType lineType = TEduBoardLineType.SOLID;

        /// <summary>
        /// 起点箭头类型
        /// </summary>
        public TEduBoardArrowType startArrowType = TEduBoardArrowType.NONE;

        /// <summary>
        /// 终点箭头类型
        /// </summary>
        public TEduBoardArrowType endArrowType = TEduBoardArrowType.NONE;
    }

    /// <summary>
    /// 白板工具无图片时显示的系统鼠标样式, 参见CSS 3： http://www.w3school.com.cn/cssref/pr_class_cursor.asp
    /// </summary>
    public class TEduBoardCursorIcon
    {
        /// <summary>
        /// Defaults to the CSS cursor keyword "none" with no image URL and zero offsets, so the
        /// offsets have no effect until url is set.
        /// </summary>
        public TEduBoardCursorIcon()
        {
            cursor = "none";
            url = null;
            offsetX = 0;
            offsetY = 0;
        }
        /// <summary>
        /// 指针显示, 参见: http://www.w3school.com.cn/cssref/pr_class_cursor.asp
        /// </summary>
        public String cursor;
        /// <summary>
        /// 自定义指针图片 URL
        /// </summary>
        public String url;
        /// <summary>
        /// url 鼠标指针相对于图片左上角X方向的偏移，单位是像素
        /// </summary>
        public uint offsetX;
        /// <summary>
        /// url 鼠标指针相对于图片左上角Y方向的偏移，单位是像素
        /// </summary>
        public uint offsetY;
    };

    /// <summary>
    /// 转码参数
    /// </summary>
    public class TEduBoardTranscodeConfig
    {
        /// <summary>
        /// Null resolutions mean the optional values are not set, and the request defaults to not
        /// static.
        /// </summary>
        public TEduBoardTranscodeConfig()
        {
            minResolution = null;
            isStaticPPT = false;
            thumbnailResolution = null;
        }
        /// <summary>
        /// 动态ppt转码时最小分辨率，选填
        /// </summary>
        public string minResolution;
        /// <summary>
        /// 是否为静态ppt的转码请求，选填
        /// </summary>
        public bool isStaticPPT;
        /// <summary>
        /// 生成缩略图分辨率，例如"50x0"
        /// </summary>
        public string thumbnailResolution;
    };

    /// <summary>
    /// Managed copy of a native transcode result, filled field by field in
    /// onTEBFileTranscodeProgress. The constructor sets only status, progress and pages, so the
    /// string fields stay null until that copy runs.
    /// </summary>
    public class TEduBoardTranscodeFileResult
    {
        public TEduBoardTranscodeFileResult()
        {
            status = TEduBoardFileTranscodeStatus.CREATED;
            progress = 0;
            pages = 0;
        }

        /// <summary>
        /// 转码任务Id，仅动态ppt返回
        /// </summary>
        public string taskId;

        /// <summary>
        /// 转码状态，见 TEduBoardFileTranscodeStatus
        /// </summary>
        public TEduBoardFileTranscodeStatus status;

        /// <summary>
        /// 转码进度，见 TEduBoardFileTranscodeStatus
        /// </summary>
        public double progress;

        /// <summary>
        /// 标题
        /// </summary>
        public string title;

        /// <summary>
        /// 图片分辨率，例如 "1280x720"
        /// </summary>
        public string resolution;

        /// <summary>
        /// 转码后页数
        /// </summary>
        public uint pages;

        /// <summary>
        /// 转码后url目录
        /// </summary>
        public string url;

        /// <summary>
        /// 缩略图分辨率，例如"50x0"
        /// </summary>
        public string thumbnailResolution;

        /// <summary>
        /// 缩略图图片url目录，此字段有效当且仅当 thumbnailResolution 设置为非法值；指定thumbnailWidth
        /// </summary>
        public string thumbnailUrl;
    };

    /// <summary>
    /// 白板信息
    /// </summary>
    public class TEduBoardInfo
    {
        /// <summary>
        /// Stores the arguments as given; passing null replaces the empty-string defaults of the
        /// field initializers.
        /// </summary>
        public TEduBoardInfo(string boardId, string backgroundUrl, Color backgroundColor)
        {
            this.boardId = boardId;
            this.backgroundUrl = backgroundUrl;
            this.backgroundColor = backgroundColor;
        }
        /// <summary>
        /// Leaves boardId and backgroundUrl as "" from their initializers and backgroundColor as
        /// the default Color value.
        /// </summary>
        public TEduBoardInfo()
        {
        }
        /// <summary>
        /// 白板页面ID
        /// </summary>
        public string boardId = "";
        /// <summary>
        /// 背景图片地址
        /// </summary>
        public string backgroundUrl = "";
        /// <summary>
        /// 背景颜色
        /// </summary>
        public Color backgroundColor;
    };

    /// <summary>
    /// 转码文件信息
    /// </summary>
    public class TEduBoardFileInfo
    {
        /// <summary>
        /// Uses null for every reference field, unlike TEduBoardInfo, whose strings default to "".
        /// </summary>
        public TEduBoardFileInfo()
        {
            fileId = null;
            title = null;
            downloadUrl = null;
            pageIndex = 0;
            pageCount = 0;
            boardInfoList = null;
        }
        /// <summary>
        /// Keeps the caller's array reference, not a copy, so later changes to that array show
        /// through boardInfoList.
        /// </summary>
        public TEduBoardFileInfo(string fileId, string title, string downloadUrl, uint pageIndex, uint pageCount, TEduBoardInfo[] boardInfoList)
        {
            this.fileId = fileId;
            this.title = title;
            this.downloadUrl = downloadUrl;
            this.pageIndex = pageIndex;
            this.pageCount = pageCount;
            this.boardInfoList = boardInfoList;
        }
        /// <summary>
        /// 转码文件ID
        /// </summary>
        public string fileId;
        /// <summary>
        /// 转码文件标题
        /// </summary>
        public string title;
        /// <summary>
        /// 转码文件下载地址
        /// </summary>
        public string downloadUrl;
        /// <summary>
        /// 当前显示文件页序
        /// </summary>
        public uint pageIndex;
        /// <summary>
        /// 转码文件总页数
        /// </summary>
        public uint pageCount;
        /// <summary>
        /// 所有白板信息
        /// </summary>
        public TEduBoardInfo[] boardInfoList;
    };

    /// <summary>
    /// 回调管理
    /// </summary>
    internal partial class TEduBoardCallbackManager : ITEduBoardCallbackManaged, IDisposable
    {
        /// <summary>
        /// Points into memory from Marshal.AllocHGlobal that the garbage collector never moves;
        /// null once free has run.
        /// </summary>
        private unsafe TEduBoardCallbackBridge* bridge_;
        /// <summary>
        /// Holds the registered listeners and also serves as the lock object for every add, remove
        /// and dispatch.
        /// </summary>
        private List<TEduBoardCallback> callbacks_;

        /// <summary>
        /// The bridge lives in unmanaged memory, so its address stays fixed while native code holds it.
        /// </summary>
        public unsafe TEduBoardCallbackManager()
        {
            callbacks_ = new List<TEduBoardCallback>();
            // The bridge is sized with sizeof and built in place, with this manager passed in as
            // the target for its forwarded calls.
            bridge_ = (TEduBoardCallbackBridge*)Marshal.AllocHGlobal(sizeof(TEduBoardCallbackBridge));
            *bridge_ = new TEduBoardCallbackBridge(this);
        }

        /// <summary>
        /// A null bridge_ means the memory is already released, so a second call returns at once
        /// instead of freeing twice.
        /// </summary>
        private unsafe void free()
        {
            if (bridge_ == null) return;

            bridge_->Dispose();
            Marshal.FreeHGlobal(new IntPtr(bridge_));
            bridge_ = null;
        }

        /// <summary>
        /// Builds one managed string for each of the list's size entries; a size of 0 gives an
        /// empty array.
        /// </summary>
        private static unsafe string[] toStringArray(global::TEduBoardStringList* list)
        {
            var strings = new string[list->size];
            for (uint n = 0; n < list->size; ++n)
                strings[n] = new string(((sbyte**)list->arr)[n]);
            return strings;
        }

        /// <summary>
        /// Hands out the bridge address in the native callback type; this pointer is valid only
        /// until free releases the memory.
        /// </summary>
        public unsafe global::TEduBoardCallback* GetNativeCallback()
        {
            return (global::TEduBoardCallback*)bridge_;
        }

        /// <summary>
        /// IndexOf compares with Equals, so adding a listener that is already present changes
        /// nothing and it is not called twice.
        /// </summary>
        public void AddCallback(TEduBoardCallback callback) {
            lock(callbacks_) {
                int pos = callbacks_.IndexOf(callback);
                if (pos >= 0) return;
                
                callbacks_.Add(callback);
            }
        }

        /// <summary>
        /// Removing a listener that was never added, or was already removed, returns without error.
        /// </summary>
        public void RemoveCallback(TEduBoardCallback callback) {
            lock (callbacks_) {
                int pos = callbacks_.IndexOf(callback);
                if (pos < 0) return;

                callbacks_.RemoveAt(pos);
            }
        }

        public virtual unsafe void onTEBError(global::TEduBoardErrorCode code, sbyte* msg)
        {
            // Every dispatch holds the list lock while listeners run and walks a copy of the list,
            // so a listener may add or remove a callback from inside its handler; the change holds
            // from the next event on. AddCallback or RemoveCallback called from another thread
            // waits until the dispatch ends.
            lock (callbacks_)
            {
                // The message is converted once before the loop, so every listener receives the
                // same string instance.
                string m = new string(msg);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBError(code, m);
                // Keeps the manager reachable until all listeners have returned, so it cannot be
                // collected while a native call into it is still running.
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBWarning(global::TEduBoardWarningCode code, sbyte* msg)
        {
            lock (callbacks_)
            {
                string m = new string(msg);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBWarning(code, m);
                GC.KeepAlive(this);
            }
        }

        public virtual void onTEBInit()
        {
            lock (callbacks_)
            {
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBInit();
            }
        }


        public virtual void onTEBHistroyDataSyncCompleted()
        {
            lock (callbacks_)
            {
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBHistroyDataSyncCompleted();
            }
        }

        /// <summary>
        /// 白板历史, 收到该回调后可保存, 通过 AddSyncData 接口回放
        /// 推荐使用系统的 Clipboard 保存到系统剪切板
        /// 如果四个账号同时在房间里，那么你会收到四条 TEBSyncData 通知
        /// </summary>
        public virtual unsafe void onTEBSyncData(sbyte* data)
        {
            lock (callbacks_)
            {
                string d = new string(data);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBSyncData(d);
                GC.KeepAlive(this);
            }
        }

        public virtual void onTEBUndoStatusChanged(bool canUndo)
        {
            lock (callbacks_)
            {
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBUndoStatusChanged(canUndo);
            }
        }

        public virtual void onTEBRedoStatusChanged(bool canRedo)
        {
            lock (callbacks_)
            {
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBRedoStatusChanged(canRedo);
            }
        }

        /// <summary>
        /// 选中图元时回调
        /// </summary>
        public virtual void onTEBRectSelected()
        {
            lock(callbacks_)
            {
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBRectSelected();
            }
        }

        /// 离屏渲染渲染通知
        /// <param name="buffer">图像 bitmap 数据</param>
        /// <param name="width">图像宽度</param>
        /// <param name="height">图像高度</param>
        /// <param name="dirtyRects">w*h 大小图像的变化区域</param>
        /// <param name="dirtyRectCount">变化区域的数量</param>
        public virtual unsafe void onTEBOffscreenPaint(void* buffer, uint width, uint height, global::TEduBoardRect* dirtyRects, uint dirtyRectCount)
        {
            // Allocates four bytes per pixel, for example 1280 × 720 × 4 = 3,686,400 bytes.
            var bitmapBuffer = new byte[(width * height) << 2];
            // The pixels are copied into a managed array before the lock is taken, so listeners
            // get data they can keep after the native call returns.
            Marshal.Copy(new IntPtr(buffer), bitmapBuffer, 0, bitmapBuffer.Length);
            var rects = new System.Drawing.Rectangle[dirtyRectCount];
            // Each native dirty rectangle is read by pointer offset and turned into a
            // System.Drawing.Rectangle; a count of 0 gives an empty array.
            for (uint n = 0; n < dirtyRectCount; ++n)
            {
                var r = dirtyRects + n;
                rects[n] = new System.Drawing.Rectangle(r->x, r->y, r->width, r->height);
            }
            // Unlike the other handlers, this one does its conversion outside the lock and holds
            // the lock only for the listener loop.
            lock (callbacks_)
            {
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBOffscreenPaint(bitmapBuffer, width, height, rects);
            }
        }


        public virtual unsafe void onTEBImageStatusChanged(sbyte* boardId, sbyte* url, global::TEduBoardImageStatus status)
        {
            lock (callbacks_)
            {
                string bid = new string(boardId);
                string u = new string(url);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBImageStatusChanged(bid, u, status);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBSetBackgroundImage(sbyte* url)
        {
            lock (callbacks_)
            {
                string u = new string(url);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBSetBackgroundImage(u);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBBackgroundH5StatusChanged(sbyte* boardId, sbyte* url, global::TEduBoardBackgroundH5Status status)
        {
            lock (callbacks_)
            {
                string bid = new string(boardId);
                string u = new string(url);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBBackgroundH5StatusChanged(bid, u, status);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBAddBoard(global::TEduBoardStringList* boardList, sbyte* fileId)
        {
            lock (callbacks_)
            {
                // Converts the native board id list into a managed array before the lock is used
                // to call each listener.
                string[] bl = toStringArray(boardList);
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBAddBoard(bl, fid);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBDeleteBoard(global::TEduBoardStringList* boardList, sbyte* fileId)
        {
            lock (callbacks_)
            {
                string[] bl = toStringArray(boardList);
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBDeleteBoard(bl, fid);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBGotoBoard(sbyte* boardId, sbyte* fileId)
        {
            lock(callbacks_)
            {
                string bid = new string(boardId);
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBGotoBoard(bid, fid);
                GC.KeepAlive(this);
            }
        }

        public virtual void onTEBGotoStep(uint currentStep, uint totalStep)
        {
            lock(callbacks_)
            {
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBGotoStep(currentStep, totalStep);
            }
        }

        public virtual unsafe void onTEBFileTranscodeProgress(sbyte* path, sbyte* errorCode, sbyte* errorMsg, global::TEduBoardTranscodeFileResult* result)
        {
            lock(callbacks_)
            {
                String p = new string(path);
                String ec = new string(errorCode);
                String em = new string(errorMsg);
                // A new result object is built for each event, and all listeners of that event
                // share this one instance.
                TEduBoardTranscodeFileResult r = new TEduBoardTranscodeFileResult();
                r.taskId = new string(result->taskId);
                // The native status is cast by numeric value into the managed enum.
                r.status = (TEduBoardFileTranscodeStatus)result->status;
                r.progress = result->progress;
                r.title = new string(result->title);
                r.resolution = new string(result->resolution);
                // The native page count is cast to uint to fit the managed pages field.
                r.pages = (uint)result->pages;
                r.url = new string(result->url);
                r.thumbnailResolution = new string(result->thumbnailResolution);
                r.thumbnailUrl = new string(result->thumbnailUrl);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBFileTranscodeProgress(p, ec, em, r);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBAddTranscodeFile(sbyte* fileId)
        {
            lock (callbacks_)
            {
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBAddTranscodeFile(fid);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBAddImagesFile(sbyte* fileId)
        {
            lock (callbacks_)
            {
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBAddImagesFile(fid);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBVideoStatusChanged(sbyte* fileId, global::TEduBoardVideoStatus status, double progress, double duration)
        {
            lock (callbacks_)
            {
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBVideoStatusChanged(fid, status, progress, duration);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBH5FileStatusChanged(sbyte* fileId, global::TEduBoardH5FileStatus status)
        {
            lock (callbacks_)
            {
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBH5FileStatusChanged(fid, status);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBDeleteFile(sbyte* fileId)
        {
            lock (callbacks_)
            {
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBDeleteFile(fid);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBSwitchFile(sbyte* fileId)
        {
            lock (callbacks_)
            {
                string fid = new string(fileId);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBSwitchFile(fid);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Byte counts and speed are passed to listeners unchanged as ints; only the path needs
        /// conversion.
        /// </summary>
        public virtual unsafe void onTEBFileUploadProgress(sbyte* path, int currentBytes, int totalBytes, int uploadSpeed, double percent)
        {
            lock (callbacks_)
            {
                string p = new string(path);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBFileUploadProgress(p, currentBytes, totalBytes, uploadSpeed, percent);
                GC.KeepAlive(this);
            }
        }

        public virtual unsafe void onTEBFileUploadStatus(sbyte* path, global::TEduBoardUploadStatus status, int errorCode, sbyte* errorMsg)
        {
            lock (callbacks_)
            {
                string p = new string(path);
                string em = new string(errorMsg);
                foreach (var cb in callbacks_.ToArray())
                    cb.onTEBFileUploadStatus(p, status, errorCode, em);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Frees the bridge only when disposing is true; with no finalizer in this class, the false
        /// path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                free();
            }
        }

        /// <summary>
        /// Safe to call more than once, because free checks bridge_ for null.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class TEduBoardRenderView : System.Windows.Forms.Control
    {
        /// <summary>
        /// Command values for ShowWindow, used to show the board window after reparenting and hide
        /// it before detaching.
        /// </summary>
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        /// <summary>
        /// Takes ownership of placing the native board window. The controller reference is used to
        /// report size changes back.
        /// </summary>
        public unsafe TEduBoardRenderView(HWND__* boardHandler, TEduBoardController ctrl)
        {
            try
            {
                boardHandler_ = boardHandler;
                ctrl_ = ctrl;

                // Reading Handle creates this control's window if it does not exist yet, and
                // SetParent then makes the native board window its child.
                NativeMethods.SetParent(boardHandler_, (HWND__*)Handle.ToPointer());
                NativeMethods.ShowWindow(boardHandler_, SW_SHOW);

                // The grey background shows wherever the child board window does not cover the
                // control.
                BackColor = Color.FromArgb(255, 204, 204, 204);
                SizeChanged += onSizeChanged;

                GC.KeepAlive(this);
            }
            catch(Exception)
            {
                // On any failure the partly built control is disposed before the exception is
                // rethrown, so its window handle does not leak.
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// Hides and unparents the board window while this control's window still exists, which is
        /// why Dispose calls it before base.Dispose.
        /// </summary>
        private unsafe void clearup()
        {
            if (ctrl_ != null)
            {
                // 必须在宿主窗口销毁前解除白板父子窗口关系 （包括窗口隐藏）
                NativeMethods.ShowWindow(boardHandler_, SW_HIDE);
                NativeMethods.SetParent(boardHandler_, null);

                // Clearing ctrl_ makes later calls to clearup and onSizeChanged do nothing, so the
                // detach runs once.
                ctrl_ = null;
            }
            GC.KeepAlive(this);
        }

        public unsafe IntPtr GetBoardHandle()
        {
            return new IntPtr(boardHandler_);
        }

        /// <summary>
        /// Sends the client area to the controller, for example a resize to 800×600 gives
        /// SetBoardRenderViewPos(0, 0, 800, 600).
        /// </summary>
        private void onSizeChanged(object sender, EventArgs e)
        {
            if (ctrl_ != null)
            {
                ctrl_.SetBoardRenderViewPos(ClientRectangle);
            }
        }

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// The finally block makes sure base.Dispose runs even if detaching the native window
			// throws.
			if (disposing)
			{   // Dispose managed resource.
				try { clearup(); }
				finally { base.Dispose(true); }
			}
			else
			{
                base.Dispose(false);
			}
		}

        private unsafe HWND__* boardHandler_;
        private TEduBoardController ctrl_;
    };

    public partial class TEduBoardController : IDisposable
    {
        /// <summary>
        /// The manager must exist before registration, because its bridge address is what the
        /// native controller stores as its callback.
        /// </summary>
        public unsafe TEduBoardController()
        {
            manager_ = new TEduBoardCallbackManager();
            ctrl_ = NativeMethods.CreateTEduBoardController();
            NativeMethods.TEduBoardController_AddCallback(ctrl_, manager_.GetNativeCallback());
        }

        /// <summary>
        /// Converts the version string the native library returns into a managed string.
        /// </summary>
        public static unsafe string GetTEduBoardVersion()
        {
            return new string(NativeMethods.GetTEduBoardVersion());
        }

        public static unsafe bool SetTEduBoardLogFilePath(string logFilePath)
        {
            // The path is copied into an unmanaged ANSI buffer that the native call reads. The
            // finally block frees that buffer whether or not the call throws.
            IntPtr pathPtr = Marshal.StringToHGlobalAnsi(logFilePath);
            try
            {
                NativeMethods.SetTEduBoardLogFilePath((sbyte*)pathPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(pathPtr);
            }
            // Returns true on every path that does not throw; the native call's outcome does not
            // affect it.
            return true;
        }

        /// <summary>
        /// 开启离屏渲染
        /// </summary>
        /// <param name="maxFps">最大渲染帧率，默认 30 fps</param>
        public static bool EnableTEduBoardOffscreenRender([Optional]uint? maxFps)
        {
            // An omitted or null maxFps becomes 30 before the native call.
            return NativeMethods.EnableTEduBoardOffscreenRender(maxFps == null ? 30 : maxFps.Value);
        }

        /// <summary>
        /// 获取 SDK 内 CEF 渲染进程句柄
        /// </summary>
        public static unsafe IntPtr GetTEduBoardRenderProcessHandler()
        {
            return new IntPtr(NativeMethods.GetTEduBoardRenderProcessHandler());
        }

        /// <summary>
        /// 添加回调，可以接收事件的回调，可以添加多个回调
        /// </summary>
        public void AddCallback(TEduBoardCallback callback)
        {
            // Forwards to the manager, which skips a listener that is already registered.
            manager_.AddCallback(callback);
        }
        /// <summary>
        /// 移除回调
        /// </summary>
        public void RemoveCallback(TEduBoardCallback callback)
        {
            manager_.RemoveCallback(callback);
        }

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{   // Dispose managed resource.
				// free runs first so the native callback is removed before the manager's bridge
				// memory is released in the finally block.
				try { free(); }
				finally { manager_.Dispose(); }
			}
		}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 获取白板渲染窗口，首次调用时创建，之后返回同一个窗口
        /// </summary>
        public unsafe TEduBoardRenderView GetBoardRenderView()
        {
            // Created on first call and cached, so every later call returns the same control
            // around the same native window.
            if (window_ == null)
                window_ = new TEduBoardRenderView(NativeMethods.TEduBoardController_GetBoardRenderView(ctrl_), this);
            return window_;
        }

        /// <summary>
        /// 设置白板渲染窗口的位置和大小
        /// </summary>
        public unsafe void SetBoardRenderViewPos(Rectangle rect)
        {
            // Passes the rectangle's position and size to the native controller as separate
            // values.
            NativeMethods.TEduBoardController_SetBoardRenderViewPos(ctrl_, rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>
        /// Runs once: the view detaches the board window before the native controller is destroyed.
        /// </summary>
        private unsafe void free()
        {
            // A null ctrl_ means the native controller is already destroyed, which makes repeated
            // Dispose calls harmless.
            if (ctrl_ == null) return;

            // The view is disposed first so the board window is hidden and detached before the
            // native controller that owns it is destroyed.
            if (window_ != null)
                window_.Dispose();
            // Unregisters the bridge before destroying the controller, so no event can arrive
            // after the manager frees the bridge.
            NativeMethods.TEduBoardController_RemoveCallback(ctrl_, manager_.GetNativeCallback());
            NativeMethods.DestroyTEduBoardController(ctrl_);
            ctrl_ = null;
        }

        /// <summary>
        /// TEduBoardCallback 处理控制器
        /// </summary>
        private unsafe global::TEduBoardController* ctrl_;

        /// <summary>
        /// 回调管理
        /// </summary>
        private readonly TEduBoardCallbackManager manager_;

        /// <summary>
        /// Set lazily by GetBoardRenderView and disposed in free.
        /// </summary>
        private TEduBoardRenderView window_;
    };
}
