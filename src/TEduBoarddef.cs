using System;
using System.Runtime.InteropServices;
using System.Drawing;
    /// <summary>
    /// <para>
    /// 白板初始化鉴权参数
    /// 
    /// 用于请求桌面端白板<br></br>
    /// 您提供给白板的初始化鉴权参数，包括用户标识、房间标识、白板 SDK AppID 和布尔权限位，生成白板 UserSig 初始化需要的签名 Token。
    /// </para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct TEduBoardAuthParam
    {
        /// <summary>
        /// 白板 SDK APPID，您可以在即时通信白板控制台 > 开发管理页面获取。
        /// </summary>
        public int appId;

        /// <summary>
        /// 白板房间 ID，您自定义的字符串形式房间号，必须与移动端白板使用同一个房间 ID。
        /// </summary>
        public IntPtr classId;

        /// <summary>
        /// 白板初始化鉴权 Token，该字符串通过服务端调用主持人账号初始化签名鉴权生成。
        /// 
        /// 如果替换证书功能未开启，SDK 会自动使用内置的默认证书进行鉴权。
        /// </summary>
        public IntPtr cert;
    }
    /// <summary>
    /// 中断错误码
    /// 
    /// 白板初始化失败的错误码，初始化失败需要立刻进行反初始化操作（调用 Uninit 函数）。
    /// </summary>
    public enum TEduBoardErrorCode
    {
        /// <summary>
        /// 初始化已进行（防止重入）
        /// </summary>
        TEDU_BOARD_ERROR_CODE_REINIT,
        /// <summary>
        /// 初始化失败
        /// </summary>
        TEDU_BOARD_ERROR_CODE_INIT_FAILED,
        /// <summary>
        /// 加载白板网页失败
        /// </summary>
        TEDU_BOARD_ERROR_CODE_LOAD_FAILED,
        /// <summary>
        /// 远程设置房间失败
        /// </summary>
        TEDU_BOARD_ERROR_CODE_SET_ROOM_FAILED,
        /// <summary>
        /// 加载资源超时
        /// </summary>
        TEDU_BOARD_ERROR_CODE_LOAD_TIMEOUT,
        /// <summary>
        /// 信令 ID 错误
        /// </summary>
        TEDU_BOARD_ERROR_CODE_SDK_APP_ID,
        /// <summary>
        /// 白板 ID 错误
        /// </summary>
        TEDU_BOARD_ERROR_CODE_CLASS_ID,
        /// <summary>
        /// 白板初始化签名错误
        /// </summary>
        TEDU_BOARD_ERROR_CODE_INIT_SIG,
        /// <summary>
        /// 临时 QPS 超限，初始化失败
        /// </summary>
        TEDU_BOARD_ERROR_CODE_QPS_LIMIT,
        /// <summary>
        /// 白板使用量已超过限额，初始化失败
        /// </summary>
        TEDU_BOARD_ERROR_CODE_USAGE_LIMITED,
    };


    /// <summary>
    /// 非中断类的警告码
    /// 
    /// 这类错误码表示某个操作失败了，但不会影响其他操作的正常进行。
    /// </summary>
    public enum TEduBoardWarningCode
    {
        /// <summary>
        /// 同步数据格式错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_SYNC_DATA,
        /// <summary>
        /// JS 参数错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_JSON_PARAMS,
        /// <summary>
        /// 背景 H5 参数错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_H5_PARAMS,
        /// <summary>
        /// 插入媒体属性参数错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_MEDIA_ATTRIBUTE,
        /// <summary>
        /// 插入媒体方式错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_MEDIA_TYPE,
        /// <summary>
        /// adaptive 回调参数错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_ON_ADAPTIVE,
        /// <summary>
        /// 音视频转码 URL 无法访问
        /// </summary>
        TEDU_BOARD_WARNING_CODE_ON_MEDIA_URL,
        /// <summary>
        /// createShapes 调用 callback 参数错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_CREATE_SHAPES_CALLBACK,
        /// <summary>
        /// setShapesById 调用 callback 参数错误
        /// </summary>
        TEDU_BOARD_WARNING_CODE_SHAPES_OPERATES_CALLBACK,
        /// <summary>
        /// 操作白板内元素时传入的参数和实际类型不符
        /// </summary>
        TEDU_BOARD_WARNING_CODE_TYPE_MISMATCH,
        /// <summary>
        /// 批量操作白板内元素时传入的参数和实际类型不符
        /// </summary>
        TEDU_BOARD_WARNING_CODE_TYPE_BATCH_MISMATCH,
    }


    /// <summary>
    /// 白板图片状态
    /// </summary>
    public enum TEduBoardImageStatus
    {
        /// <summary>
        /// 加载中
        /// </summary>
        TEDU_BOARD_IMAGE_STATUS_LOADING,

        /// <summary>
        /// 加载完成
        /// </summary>
        TEDU_BOARD_IMAGE_STATUS_LOADED,

        /// <summary>
        /// 加载失败
        /// </summary>
        TEDU_BOARD_IMAGE_STATUS_LOADFAILED,
    };


    /// <summary>
    /// H5 状态
    /// </summary>
    public enum TEduBoardBackgroundH5Status
    {
        /// <summary>
        /// H5 加载中。
        /// </summary>
        TEDU_BOARD_BACKGROUND_H5_LOADING,

        /// <summary>
        /// H5 加载完成。
        /// </summary>
        TEDU_BOARD_BACKGROUND_H5_LOADED,

        /// <summary>
        /// H5 加载失败。
        /// </summary>
        TEDU_BOARD_BACKGROUND_H5_LOADFAILED,
    };


    /// <summary>
    /// <para>
    /// 文件转码结果
    /// 
    /// 转码成功后需要自行将 fileId 通过 TEduBoardController的TEBAddTranscodeFile 方法添加到白板中，<br></br>
    /// 另外如果转码文件是 gif 图片则需要通过文件 URL 调用 TEduBoardController的TEBAddMediaFiles 进行插入。
    /// </para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardTranscodeFileResult
    {
        /// <summary>
        /// 转码任务唯一标识
        /// </summary>
        public fixed sbyte taskId[32];

        /// <summary>
        /// 转码状态
        /// </summary>
        public int status;

        /// <summary>
        /// 转码进度
        /// </summary>
        public double progress;

        /// <summary>
        /// 标题
        /// </summary>
        public fixed sbyte title[256];

        /// <summary>
        /// 图片分辨率
        /// </summary>
        public fixed sbyte resolution[32];

        /// <summary>
        /// 文件总页数
        /// </summary>
        public int pages;

        /// <summary>
        /// 转码文件资源组 URL 前缀，转码文件下载前缀
        /// <para>如为 gif 图片则需要调用 TEduBoardController的TEBAddMediaFiles 插入</para>
        /// </summary>
        public fixed sbyte url[1024];

        /// <summary>
        /// 缩略图分辨率
        /// </summary>
        public fixed sbyte thumbnailResolution[32];

        /// <summary>
        /// 缩略图 URL 前缀
        /// </summary>
        public fixed sbyte thumbnailUrl[1024];
    };


    /// <summary>
    /// 白板视频文件状态
    /// </summary>
    public enum TEduBoardVideoStatus
    {
        /// <summary>
        /// 视频初始状态
        /// </summary>
        TEDU_BOARD_VIDEO_NO_INIT,

        /// <summary>
        /// 视频开始播放
        /// </summary>
        TEDU_BOARD_VIDEO_START,

        /// <summary>
        /// 视频播放中（进度更新）
        /// </summary>
        TEDU_BOARD_VIDEO_PROGRESS,

        /// <summary>
        /// 视频播放暂停
        /// </summary>
        TEDU_BOARD_VIDEO_PAUSE,

        /// <summary>
        /// 视频播放恢复
        /// </summary>
        TEDU_BOARD_VIDEO_RESUME,

        /// <summary>
        /// 视频播放拖动
        /// </summary>
        TEDU_BOARD_VIDEO_SEEK,

        /// <summary>
        /// 视频结束播放
        /// </summary>
        TEDU_BOARD_VIDEO_END,

        /// <summary>
        /// 视频播放异常
        /// </summary>
        TEDU_BOARD_VIDEO_ERROR,
    };


    /// <summary>
    /// 插入的音频文件的播放状态
    /// </summary>
    public enum TEduBoardAudioStatus
    {
        /// <summary>
        /// 音频初始状态
        /// </summary>
        TEDU_BOARD_AUDIO_NO_INIT,

        /// <summary>
        /// 音频开始播放
        /// </summary>
        TEDU_BOARD_AUDIO_START,

        /// <summary>
        /// 音频播放中（进度更新）
        /// </summary>
        TEDU_BOARD_AUDIO_PROGRESS,

        /// <summary>
        /// 音频播放暂停
        /// </summary>
        TEDU_BOARD_AUDIO_PAUSE,

        /// <summary>
        /// 音频播放恢复
        /// </summary>
        TEDU_BOARD_AUDIO_RESUME,

        /// <summary>
        /// 音频播放拖动
        /// </summary>
        TEDU_BOARD_AUDIO_SEEK,

        /// <summary>
        /// 音频结束播放
        /// </summary>
        TEDU_BOARD_AUDIO_END,

        /// <summary>
        /// 音频播放异常
        /// </summary>
        TEDU_BOARD_AUDIO_ERROR,
    };

    /// <summary>
    /// 插入的文件的上传状态
    /// </summary>
    public enum TEduBoardUploadStatus
    {
        /// <summary>
        /// 上传成功
        /// </summary>
        TEDU_BOARD_UPLOAD_STATUS_SUCCEED,

        /// <summary>
        /// 上传失败
        /// </summary>
        TEDU_BOARD_UPLOAD_STATUS_FAILED,
    };

    /// <summary>
    /// H5 播放状态
    /// </summary>
    public enum TEduBoardH5FileStatus
    {
        /// <summary>
        /// H5 播放准备
        /// </summary>
        TEDU_BOARD_H5_START,
        /// <summary>
        /// H5 播放中
        /// </summary>
        TEDU_BOARD_H5_BROADCAST,
        /// <summary>
        /// H5 暂停
        /// </summary>
        TEDU_BOARD_H5_PAUSE,
        /// <summary>
        /// H5 播放结束
        /// </summary>
        TEDU_BOARD_H5_END
    };

    /// <summary>
    /// 字符串列表
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardStringList
    {
        /// <summary>
        /// On a 32-bit process this struct is 8 bytes. On 64-bit the IntPtr is 8 bytes and size is
        /// followed by 4 bytes of padding, 16 bytes in all. arr is read as size consecutive
        /// entries, and with size 0 it is not to be read.
        /// </summary>
        public IntPtr arr;
        public uint size;
    }

    /// <summary>
    /// 多白板对象列表
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardBoardList
    {
        /// <summary>
        /// Each TEduBoardBoardItem is two IntPtr fields, so element i starts at i * 8 bytes on
        /// 32-bit and at i * 16 on 64-bit. Valid indices run from 0 to size - 1.
        /// </summary>
        public TEduBoardBoardItem* arr;
        public uint size;
    }

    /// <summary>
    /// 单个白板对象（一个白板可能有多页）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardBoardItem
    {
        /// <summary>
        /// 白板 Id
        /// </summary>
        public IntPtr boardId;

        /// <summary>
        /// 白板文件 Id（参考 文档设置）
        /// </summary>
        public IntPtr fileId;
    };


    /// <summary>
    /// 白板初始化参数
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardInitParam
    {
        /// <summary>
        /// 未初始化时白板的背景色
        /// </summary>
        public TEduBoardColor backgroundColor;

        /// <summary>
        /// 白板初始化鉴权参数
        /// </summary>
        public TEduBoardAuthParam authParam;
    };


    /// <summary>
    /// Whiteboard color as four bytes in red, green, blue, alpha order, 4 bytes in total. This
    /// field order is the native layout and must not be rearranged. System.Drawing.Color.FromArgb
    /// takes alpha first, unlike this struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardColor
    {
        /// <summary>
        /// 红色分量，范围是 [0, 255]，当为 0 时表示不填充背景，将显示底层界面颜色，透明度设置无效。
        /// </summary>
        public byte red;

        /// <summary>
        /// 绿色分量，范围是 [0, 255]
        /// </summary>
        public byte green;

        /// <summary>
        /// 蓝色分量，范围是 [0, 255]
        /// </summary>
        public byte blue;

        /// <summary>
        /// 透明度，范围是 [0, 255]，当 red 为 0 时此字段无效。
        /// </summary>
        public byte alpha;

        /// <summary>
        /// Arguments follow the field order, not ARGB, so new TEduBoardColor(255, 0, 0, 128) is
        /// half-transparent red.
        /// </summary>
        public TEduBoardColor(byte red, byte green, byte blue, byte alpha)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.alpha = alpha;
        }
    }


    /// <summary>
    /// Rectangle of four 32-bit ints, 16 bytes, in x, y, width, height order. onTEBOffscreenPaint
    /// passes a contiguous array of these, so any size or order change misplaces every element
    /// after the first.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardRect
    {
        /// <summary>
        /// 矩形的左上角 x 坐标
        /// </summary>
        public int x;

        /// <summary>
        /// 矩形的左上角 y 坐标
        /// </summary>
        public int y;

        /// <summary>
        /// 矩形的宽度
        /// </summary>
        public int width;

        /// <summary>
        /// 矩形的高度
        /// </summary>
        public int height;
    }


    /// <summary>
    /// 图片类型参数<br></br>
    /// 当白板大小发生变化时，对白板中<u>插入的图片的缩放方式</u>。
    /// </summary>
    public enum TEduBoardPhotoSizeMode
    {
        /// <summary>
        /// 等比例缩放后宽高可能有部分超出白板可视区域
        /// </summary>
        TEDU_BOARD_PHOTO_SIZE_ZOOM,

        /// <summary>
        /// 根据白板宽度缩放（不等比例）
        /// </summary>
        TEDU_BOARD_BOARD_SIZE_ZOOM_WIDTH,
        /// <summary>
        /// 根据白板高度缩放（不等比例）
        /// </summary>
        TEDU_BOARD_BOARD_SIZE_ZOOM_HEIGHT
    };


    /// <summary>
    /// 云控参数<br></br>
    /// 用于请求云端白板<br></br>
    /// 您在请求云端白板服务之前提供的云控鉴权信息，包括第三方 ID、白板会话 ID、VOD AppID 及云转码模板 ID 等。
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardTranscodeConfig
    {
        /// <summary>
        /// 是否为顺序执行的云端转码任务
        /// </summary>
        public int isSequential;

        /// <summary>
        /// 是否有异步通知信令反馈结果
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool notifyMode;

        /// <summary>
        /// 跳过大小
        /// </summary>
        public uint transcodeCount;
    }


    /// <summary>
    /// 文件转码状态
    /// </summary>
    public enum TEduBoardTranscodeStatus
    {
        /// <summary>
        /// 没有设置回调，最外面需要设置回调函数。
        /// </summary>
        TEDU_BOARD_TRANSCODING_NO_CALLBOARD,
        /// <summary>
        /// 文件使用频率过快，达到上限（30 分钟内同一个文件达到 3 次）。
        /// </summary>
        TEDU_BOARD_TRANSCODING_MAX_USAGE,
        /// <summary>
        /// 文件已上传并写入数据库，数据库中存在相同的 md5。
        /// </summary>
        TEDU_BOARD_TRANSCODING_CACHED,
        /// <summary>
        /// 开始执行白板文件转码请求。
        /// </summary>
        TEDU_BOARD_TRANSCODING_START,
        /// <summary>
        /// 等待队列中。
        /// </summary>
        TEDU_BOARD_TRANSCODING_QUEUED,
        /// <summary>
        /// 当前队列转码数量达到上限，不允许转码。
        /// </summary>
        TEDU_BOARD_TRANSCODING_MAX_QUEUED,
        /// <summary>
        /// 文件大小真实数据获取失败，无法执行文件转码。
        /// </summary>
        TEDU_BOARD_TRANSCODING_FILE_INFO_ERROR,
        /// <summary>
        /// 文件尚未上传到服务器。
        /// </summary>
        TEDU_BOARD_TRANSCODING_FILE_NO_UPLOADED,
        /// <summary>
        /// 未执行云端转码。
        /// </summary>
        TEDU_BOARD_TRANSCODING_FILE_NO_POLLING,
        /// <summary>
        /// 文件转码中。
        /// </summary>
        TEDU_BOARD_TRANSCODING_FILE_POLLING,
        /// <summary>
        /// 文件转码完成。
        /// </summary>
        TEDU_BOARD_TRANSCODING_FILE_COMPLETE,
        /// <summary>
        /// 文件转码失败。
        /// </summary>
        TEDU_BOARD_TRANSCODING_FILE_FAIL,
        /// <summary>
        /// 文件引用错误。
        /// </summary>
        TEDU_BOARD_TRANSCODING_REFERER_ERROR,
        /// <summary>
        /// 未知错误。
        /// </summary>
        TEDU_BOARD_TRANSCODING_UNKNOWN
    };

    /// <summary>
    /// 白板主题
    /// </summary>
    public enum TEduBoardTheme
    {
        /// <summary>
        /// 明亮风格
        /// </summary>
        TEDU_BOARD_THEME_BRIGHT,
        /// <summary>
        /// 夜色风格
        /// </summary>
        TEDU_BOARD_THEME_DARK
	}

    /// <summary>
    /// 白板操作的类型
    /// </summary>
    public enum TEduBoardToolType
    {
        /// <summary>
        /// 画笔
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_PEN,
        /// <summary>
        /// 矩形
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_RECT,
        /// <summary>
        /// 椭圆
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_ELLIPSE,
        /// <summary>
        /// 多边形
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_POLYGON,
        /// <summary>
        /// 线段
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_LINE,
        /// <summary>
        /// 文本
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_TEXT,
        /// <summary>
        /// 橡皮擦
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_ERASER,
        /// <summary>
        /// 激光笔
        /// </summary>
        TEDU_BOARD_TOOL_TYPE_LASER
    }

    /// <summary>
    /// Line style. All three fields list 1 as the default and none lists 0, yet new
    /// TEduBoardLineStyle() and default(TEduBoardLineStyle) leave every field at 0. Use
    /// CreateDefault to get the documented defaults.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    unsafe public struct TEduBoardLineStyle
    {
        /// <summary>
        /// （选填）1 常规（默认值）、2 箭头、3 双箭头
        /// </summary>
        public int startArrow;

        /// <summary>
        /// （选填）1 常规（默认值）、2 箭头、3 双箭头
        /// </summary>
        public int endArrow;

        /// <summary>
        /// （选填）1 .实线（默认值）、2 虚线
        /// </summary>
        public int dash;

        /// <summary>
        /// 创建各字段均为默认值 1 的线条样式
        /// </summary>
        public static TEduBoardLineStyle CreateDefault()
        {
            // The parameterless struct constructor zeroes every field, so each one must be set to
            // 1 explicitly.
            TEduBoardLineStyle style = new TEduBoardLineStyle();
            style.startArrow = 1;
            style.endArrow = 1;
            style.dash = 1;
            return style;
        }
    }

    /// <summary>
    /// <para>白板鉴权类</para>
    /// </summary>
    public class TEduBoardAuth
    {

    };

    /// <summary>
    /// 鉴权回调
    /// </summary>
    /// <param name="data">传给回调的数据</param>
    /// <param name="appId">子应用标识</param>
    /// <param name="userSig">鉴权算出来的UserSig</param>
    /// <param name="expiresIn">有效时间，单位秒</param>
    public delegate void TEduAuthBuildCallback(IntPtr/*TEduBoardAuthParam* */ data, out int appId, out IntPtr userSig, out int expiresIn);

namespace TEduBoardCSharp
{
    /// <summary>
    /// Conversions between TEduBoardColor and System.Drawing.Color. Both take a raw pointer and
    /// dereference it without a null check, so a null pointer faults.
    /// </summary>
    public class TEduBoardCSharp
    {
        /// <summary>
        /// For example, {red=255, green=0, blue=0, alpha=128} gives Color A=128, R=255, G=0, B=0.
        /// The byte fields widen to int, so FromArgb's 0 to 255 range check cannot fail. A red of 0
        /// is converted like any other value, and the field comment's rule that alpha then has no
        /// effect is not applied here.
        /// </summary>
        public static unsafe Color ToColor(TEduBoardColor* color)
        {
            return Color.FromArgb(color->alpha, color->red, color->green, color->blue);
        }
        /// <summary>
        /// Overwrites all four fields of the caller-owned struct and returns the same pointer, so
        /// the call can be nested. Color.R, G, B and A are already bytes, so nothing is truncated.
        /// A named color such as Color.Red is reduced to its ARGB bytes, and converting back gives
        /// an unnamed Color.
        /// </summary>
        public static unsafe TEduBoardColor* FromColor(TEduBoardColor* result, Color color)
        {
            result->red = color.R;
            result->green = color.G;
            result->blue = color.B;
            result->alpha = color.A;
            return result;
        }
    }
}
