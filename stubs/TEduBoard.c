/* Stand-in for the native whiteboard SDK (libTEduBoard.so). It keeps controllers with their board
 * window, callbacks and view rectangle, paints a white offscreen frame when the view is sized,
 * writes a log line for each call once a log file is set, and exports TEduBoardStandIn_<event>
 * functions that raise the board's other events, which in the real SDK come from its users,
 * files and cloud. */
#include <stdarg.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#include "hwnd.h"

typedef struct TEduBoardCallback
{
    void** vtbl; /* 25 entries, in the order of ITEduBoardCallbackManaged */
} TEduBoardCallback;

typedef struct
{
    int x, y, width, height;
} TEduBoardRect;

typedef struct
{
    char** arr;
    uint32_t size;
} TEduBoardStringList;

typedef struct
{
    char taskId[32];
    int status;
    double progress;
    char title[256];
    char resolution[32];
    int pages;
    char url[1024];
    char thumbnailResolution[32];
    char thumbnailUrl[1024];
} TEduBoardTranscodeFileResult;

typedef struct TEduBoardController
{
    HWND__* window;
    TEduBoardCallback** callbacks;
    size_t callbackCount;
    TEduBoardRect* view;
    bool offscreen;
    struct TEduBoardController* next;
} TEduBoardController;

static char* logPath;
static bool offscreenRender;
static uint32_t offscreenMaxFps;
static TEduBoardController* controllers;

static void logCall(const char* format, ...)
{
    if (logPath == NULL) return;
    FILE* file = fopen(logPath, "a");
    if (file == NULL) return;
    va_list args;
    va_start(args, format);
    vfprintf(file, format, args);
    va_end(args);
    fputc('\n', file);
    fclose(file);
}

const char* GetTEduBoardVersion(void)
{
    logCall("GetTEduBoardVersion()");
    return "2.0.0-standin";
}

void SetTEduBoardLogFilePath(const char* path)
{
    free(logPath);
    logPath = strdup(path);
    logCall("SetTEduBoardLogFilePath(%s)", path);
}

bool EnableTEduBoardOffscreenRender(uint32_t maxFps)
{
    logCall("EnableTEduBoardOffscreenRender(%u)", maxFps);
    offscreenRender = true;
    offscreenMaxFps = maxFps;
    return true;
}

void* GetTEduBoardRenderProcessHandler(void)
{
    logCall("GetTEduBoardRenderProcessHandler()");
    return (void*)(intptr_t)getpid();
}

TEduBoardController* CreateTEduBoardController(void)
{
    TEduBoardController* ctrl = calloc(1, sizeof *ctrl);
    ctrl->window = calloc(1, sizeof *ctrl->window);
    ctrl->view = calloc(1, sizeof *ctrl->view);
    ctrl->offscreen = offscreenRender;
    ctrl->next = controllers;
    controllers = ctrl;
    logCall("CreateTEduBoardController() = %p", (void*)ctrl);
    return ctrl;
}

void DestroyTEduBoardController(TEduBoardController* ctrl)
{
    logCall("DestroyTEduBoardController(%p)", (void*)ctrl);
    for (TEduBoardController** link = &controllers; *link != NULL; link = &(*link)->next)
    {
        if (*link == ctrl)
        {
            *link = ctrl->next;
            break;
        }
    }
    free(ctrl->window);
    free(ctrl->callbacks);
    free(ctrl->view);
    free(ctrl);
}

void TEduBoardController_AddCallback(TEduBoardController* ctrl, TEduBoardCallback* cb)
{
    logCall("TEduBoardController_AddCallback(%p, %p)", (void*)ctrl, (void*)cb);
    for (size_t i = 0; i < ctrl->callbackCount; ++i)
        if (ctrl->callbacks[i] == cb) return;
    ctrl->callbacks = realloc(ctrl->callbacks, (ctrl->callbackCount + 1) * sizeof *ctrl->callbacks);
    ctrl->callbacks[ctrl->callbackCount++] = cb;
}

void TEduBoardController_RemoveCallback(TEduBoardController* ctrl, TEduBoardCallback* cb)
{
    logCall("TEduBoardController_RemoveCallback(%p, %p)", (void*)ctrl, (void*)cb);
    for (size_t i = 0; i < ctrl->callbackCount; ++i)
    {
        if (ctrl->callbacks[i] == cb)
        {
            memmove(&ctrl->callbacks[i], &ctrl->callbacks[i + 1], (ctrl->callbackCount - i - 1) * sizeof *ctrl->callbacks);
            --ctrl->callbackCount;
            return;
        }
    }
}

HWND__* TEduBoardController_GetBoardRenderView(TEduBoardController* ctrl)
{
    logCall("TEduBoardController_GetBoardRenderView(%p)", (void*)ctrl);
    return ctrl->window;
}

typedef void (*OffscreenPaintFn)(TEduBoardCallback*, const void*, uint32_t, uint32_t, const TEduBoardRect*, uint32_t);

void TEduBoardController_SetBoardRenderViewPos(TEduBoardController* ctrl, int x, int y, int width, int height)
{
    logCall("TEduBoardController_SetBoardRenderViewPos(%p, %d, %d, %d, %d)", (void*)ctrl, x, y, width, height);
    *ctrl->view = (TEduBoardRect){ x, y, width, height };
    if (!ctrl->offscreen || width <= 0 || height <= 0) return;

    size_t size = (size_t)width * height * 4;
    unsigned char* frame = malloc(size);
    memset(frame, 0xFF, size); /* the board's white background, opaque, in BGRA */
    TEduBoardRect dirty = { 0, 0, width, height };
    for (size_t i = 0; i < ctrl->callbackCount; ++i)
        ((OffscreenPaintFn)ctrl->callbacks[i]->vtbl[8])(ctrl->callbacks[i], frame, width, height, &dirty, 1);
    free(frame);
}

/* Calls vtbl[index], cast to a function of the given parameter types (the callback first), on
 * every callback of every live controller. */
#define RAISE(index, parameterTypes, ...) \
    for (TEduBoardController* c = controllers; c != NULL; c = c->next) \
        for (size_t i = 0; i < c->callbackCount; ++i) \
            ((void (*) parameterTypes)c->callbacks[i]->vtbl[index])(c->callbacks[i], ##__VA_ARGS__)

void TEduBoardStandIn_onTEBError(int code, const char* msg)
{
    logCall("TEduBoardStandIn_onTEBError(%d, %s)", code, msg);
    RAISE(0, (TEduBoardCallback*, int, const char*), code, msg);
}

void TEduBoardStandIn_onTEBWarning(int code, const char* msg)
{
    logCall("TEduBoardStandIn_onTEBWarning(%d, %s)", code, msg);
    RAISE(1, (TEduBoardCallback*, int, const char*), code, msg);
}

void TEduBoardStandIn_onTEBInit(void)
{
    logCall("TEduBoardStandIn_onTEBInit()");
    RAISE(2, (TEduBoardCallback*));
}

void TEduBoardStandIn_onTEBHistroyDataSyncCompleted(void)
{
    logCall("TEduBoardStandIn_onTEBHistroyDataSyncCompleted()");
    RAISE(3, (TEduBoardCallback*));
}

void TEduBoardStandIn_onTEBSyncData(const char* data)
{
    logCall("TEduBoardStandIn_onTEBSyncData(%s)", data);
    RAISE(4, (TEduBoardCallback*, const char*), data);
}

void TEduBoardStandIn_onTEBUndoStatusChanged(bool canUndo)
{
    logCall("TEduBoardStandIn_onTEBUndoStatusChanged(%d)", canUndo);
    RAISE(5, (TEduBoardCallback*, bool), canUndo);
}

void TEduBoardStandIn_onTEBRedoStatusChanged(bool canRedo)
{
    logCall("TEduBoardStandIn_onTEBRedoStatusChanged(%d)", canRedo);
    RAISE(6, (TEduBoardCallback*, bool), canRedo);
}

void TEduBoardStandIn_onTEBRectSelected(void)
{
    logCall("TEduBoardStandIn_onTEBRectSelected()");
    RAISE(7, (TEduBoardCallback*));
}

void TEduBoardStandIn_onTEBImageStatusChanged(const char* boardId, const char* url, int status)
{
    logCall("TEduBoardStandIn_onTEBImageStatusChanged(%s, %s, %d)", boardId, url, status);
    RAISE(9, (TEduBoardCallback*, const char*, const char*, int), boardId, url, status);
}

void TEduBoardStandIn_onTEBSetBackgroundImage(const char* url)
{
    logCall("TEduBoardStandIn_onTEBSetBackgroundImage(%s)", url);
    RAISE(10, (TEduBoardCallback*, const char*), url);
}

void TEduBoardStandIn_onTEBBackgroundH5StatusChanged(const char* boardId, const char* url, int status)
{
    logCall("TEduBoardStandIn_onTEBBackgroundH5StatusChanged(%s, %s, %d)", boardId, url, status);
    RAISE(11, (TEduBoardCallback*, const char*, const char*, int), boardId, url, status);
}

void TEduBoardStandIn_onTEBAddBoard(const TEduBoardStringList* boardList, const char* fileId)
{
    logCall("TEduBoardStandIn_onTEBAddBoard(%u boards, %s)", boardList->size, fileId);
    RAISE(12, (TEduBoardCallback*, const TEduBoardStringList*, const char*), boardList, fileId);
}

void TEduBoardStandIn_onTEBDeleteBoard(const TEduBoardStringList* boardList, const char* fileId)
{
    logCall("TEduBoardStandIn_onTEBDeleteBoard(%u boards, %s)", boardList->size, fileId);
    RAISE(13, (TEduBoardCallback*, const TEduBoardStringList*, const char*), boardList, fileId);
}

void TEduBoardStandIn_onTEBGotoBoard(const char* boardId, const char* fileId)
{
    logCall("TEduBoardStandIn_onTEBGotoBoard(%s, %s)", boardId, fileId);
    RAISE(14, (TEduBoardCallback*, const char*, const char*), boardId, fileId);
}

void TEduBoardStandIn_onTEBGotoStep(uint32_t currentStep, uint32_t totalStep)
{
    logCall("TEduBoardStandIn_onTEBGotoStep(%u, %u)", currentStep, totalStep);
    RAISE(15, (TEduBoardCallback*, uint32_t, uint32_t), currentStep, totalStep);
}

void TEduBoardStandIn_onTEBFileTranscodeProgress(const char* path, const char* errorCode, const char* errorMsg, const TEduBoardTranscodeFileResult* result)
{
    logCall("TEduBoardStandIn_onTEBFileTranscodeProgress(%s, %s, %s, %s)", path, errorCode, errorMsg, result->taskId);
    RAISE(16, (TEduBoardCallback*, const char*, const char*, const char*, const TEduBoardTranscodeFileResult*), path, errorCode, errorMsg, result);
}

void TEduBoardStandIn_onTEBAddTranscodeFile(const char* fileId)
{
    logCall("TEduBoardStandIn_onTEBAddTranscodeFile(%s)", fileId);
    RAISE(17, (TEduBoardCallback*, const char*), fileId);
}

void TEduBoardStandIn_onTEBAddImagesFile(const char* fileId)
{
    logCall("TEduBoardStandIn_onTEBAddImagesFile(%s)", fileId);
    RAISE(18, (TEduBoardCallback*, const char*), fileId);
}

void TEduBoardStandIn_onTEBVideoStatusChanged(const char* fileId, int status, double progress, double duration)
{
    logCall("TEduBoardStandIn_onTEBVideoStatusChanged(%s, %d, %g, %g)", fileId, status, progress, duration);
    RAISE(19, (TEduBoardCallback*, const char*, int, double, double), fileId, status, progress, duration);
}

void TEduBoardStandIn_onTEBH5FileStatusChanged(const char* fileId, int status)
{
    logCall("TEduBoardStandIn_onTEBH5FileStatusChanged(%s, %d)", fileId, status);
    RAISE(20, (TEduBoardCallback*, const char*, int), fileId, status);
}

void TEduBoardStandIn_onTEBDeleteFile(const char* fileId)
{
    logCall("TEduBoardStandIn_onTEBDeleteFile(%s)", fileId);
    RAISE(21, (TEduBoardCallback*, const char*), fileId);
}

void TEduBoardStandIn_onTEBSwitchFile(const char* fileId)
{
    logCall("TEduBoardStandIn_onTEBSwitchFile(%s)", fileId);
    RAISE(22, (TEduBoardCallback*, const char*), fileId);
}

void TEduBoardStandIn_onTEBFileUploadProgress(const char* path, int currentBytes, int totalBytes, int uploadSpeed, double percent)
{
    logCall("TEduBoardStandIn_onTEBFileUploadProgress(%s, %d, %d, %d, %g)", path, currentBytes, totalBytes, uploadSpeed, percent);
    RAISE(23, (TEduBoardCallback*, const char*, int, int, int, double), path, currentBytes, totalBytes, uploadSpeed, percent);
}

void TEduBoardStandIn_onTEBFileUploadStatus(const char* path, int status, int errorCode, const char* errorMsg)
{
    logCall("TEduBoardStandIn_onTEBFileUploadStatus(%s, %d, %d, %s)", path, status, errorCode, errorMsg);
    RAISE(24, (TEduBoardCallback*, const char*, int, int, const char*), path, status, errorCode, errorMsg);
}
