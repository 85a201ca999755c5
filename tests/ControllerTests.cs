/*
 * Exercises the managed controller against the native library. It covers offscreen frames on a
 * view resize, one delivery per listener, removal from outside and inside a handler, and silence
 * after Dispose. It also checks how each event's native arguments are converted. Events are raised
 * through StandIn's exports, which reach every callback of every live controller, so these tests
 * rely on the assembly running tests one at a time.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Xunit;

namespace TEduBoardCSharp.Tests
{
    public class ControllerTests
    {
        [Fact]
        public void BoardViewSizeBringsEachListenerOneFrame()
        {
            // Offscreen rendering is turned on before the controller exists, in the same order
            // Program.Main uses.
            TEduBoardController.EnableTEduBoardOffscreenRender();
            using (var ctrl = new TEduBoardController())
            {
                var first = new RecordingCallback();
                var second = new RecordingCallback();
                ctrl.AddCallback(first);
                ctrl.AddCallback(second);

                TEduBoardRenderView view = ctrl.GetBoardRenderView();
                // A 64x48 size yields one frame per listener of 64 × 48 × 4 = 12288 bytes, every
                // byte 0xFF, with one dirty area covering the whole view.
                view.Size = new Size(64, 48);
                string frame = "OffscreenPaint 64 48 12288 white {X=0,Y=0,Width=64,Height=48}";
                Assert.Equal(new[] { frame }, first.Events);
                Assert.Equal(new[] { frame }, second.Events);

                // The controller hands back the same view object on each call, not a new one.
                Assert.Same(view, ctrl.GetBoardRenderView());
                // After the view is disposed, resizing it must produce no frame, so first keeps
                // its single event.
                view.Dispose();
                view.Size = new Size(32, 16);
                Assert.Single(first.Events);
            }
        }

        [Fact]
        public void EachListenerHearsOnceUntilRemoved()
        {
            using (var ctrl = new TEduBoardController())
            {
                var first = new RecordingCallback();
                var second = new RecordingCallback();
                ctrl.AddCallback(first);
                ctrl.AddCallback(second);
                // Adding a listener twice is ignored: first still hears Init once, not twice.
                ctrl.AddCallback(first);
                StandIn.TEduBoardStandIn_onTEBInit();
                Assert.Equal(new[] { "Init" }, first.Events);
                Assert.Equal(new[] { "Init" }, second.Events);

                // After removal first stays at one event while second, still registered, reaches
                // two.
                ctrl.RemoveCallback(first);
                StandIn.TEduBoardStandIn_onTEBInit();
                Assert.Single(first.Events);
                Assert.Equal(2, second.Events.Count);

                // This listener removes itself during its own Init. It hears the first Init only,
                // while second hears both, going from 2 to 4. Removing a listener mid-dispatch
                // therefore must not cause others to be skipped.
                var once = new RemovedOnInit(ctrl);
                ctrl.AddCallback(once);
                StandIn.TEduBoardStandIn_onTEBInit();
                StandIn.TEduBoardStandIn_onTEBInit();
                Assert.Single(once.Events);
                Assert.Equal(4, second.Events.Count);
            }
        }

        private class RemovedOnInit : RecordingCallback
        {
            /// <summary>
            /// Kept so the listener can remove itself from the controller it was added to.
            /// </summary>
            private readonly TEduBoardController ctrl_;

            public RemovedOnInit(TEduBoardController ctrl) { ctrl_ = ctrl; }

            public override void onTEBInit()
            {
                // Records Init through RecordingCallback before removing itself, so the one
                // delivery it got is counted.
                base.onTEBInit();
                ctrl_.RemoveCallback(this);
            }
        }

        [Fact]
        public void DisposedControllerPassesNoEventsOn()
        {
            var ctrl = new TEduBoardController();
            var listener = new RecordingCallback();
            ctrl.AddCallback(listener);
            // Dispose must stop delivery to listeners still registered, and the second Dispose
            // must return without throwing.
            ctrl.Dispose();
            StandIn.TEduBoardStandIn_onTEBInit();
            Assert.Empty(listener.Events);
            ctrl.Dispose();
        }

        [Fact]
        public unsafe void EveryBoardEventArrivesConverted()
        {
            // Two ANSI copies in unmanaged memory play the role of native board ids; they are
            // released at the end of the test.
            IntPtr[] boards = { Marshal.StringToHGlobalAnsi("board-1"), Marshal.StringToHGlobalAnsi("board-2") };
            // The text fields are fixed-size byte buffers. Because result is a local struct, each
            // buffer can be passed to Put as a pointer without a fixed statement.
            var result = new global::TEduBoardTranscodeFileResult { status = 3, progress = 0.5, pages = 12 };
            Put(result.taskId, "task-1");
            Put(result.title, "Lesson");
            Put(result.resolution, "1280x720");
            Put(result.url, "https://files/lesson/");
            Put(result.thumbnailResolution, "50x0");
            Put(result.thumbnailUrl, "https://files/lesson/thumbs/");

            using (var ctrl = new TEduBoardController())
            fixed (IntPtr* arr = boards)
            {
                var listener = new RecordingCallback();
                ctrl.AddCallback(listener);
                // Points at the two pinned string pointers with size 2, which must arrive as
                // [board-1,board-2].
                var added = new global::TEduBoardStringList { arr = new IntPtr(arr), size = 2 };
                // Left at its defaults: a null pointer with size 0, which must arrive as an empty
                // array and print as [].
                var none = new global::TEduBoardStringList();

                StandIn.TEduBoardStandIn_onTEBError(TEduBoardErrorCode.TEDU_BOARD_ERROR_CODE_LOAD_FAILED, "load failed");
                StandIn.TEduBoardStandIn_onTEBWarning(TEduBoardWarningCode.TEDU_BOARD_WARNING_CODE_H5_PARAMS, "bad h5");
                StandIn.TEduBoardStandIn_onTEBInit();
                StandIn.TEduBoardStandIn_onTEBHistroyDataSyncCompleted();
                StandIn.TEduBoardStandIn_onTEBSyncData("{\"a\":1}");
                StandIn.TEduBoardStandIn_onTEBUndoStatusChanged(true);
                StandIn.TEduBoardStandIn_onTEBRedoStatusChanged(false);
                StandIn.TEduBoardStandIn_onTEBRectSelected();
                StandIn.TEduBoardStandIn_onTEBImageStatusChanged("board-1", "img.png", TEduBoardImageStatus.TEDU_BOARD_IMAGE_STATUS_LOADED);
                StandIn.TEduBoardStandIn_onTEBSetBackgroundImage("bg.png");
                StandIn.TEduBoardStandIn_onTEBBackgroundH5StatusChanged("board-2", "page.html", TEduBoardBackgroundH5Status.TEDU_BOARD_BACKGROUND_H5_LOADFAILED);
                StandIn.TEduBoardStandIn_onTEBAddBoard(&added, "file-1");
                StandIn.TEduBoardStandIn_onTEBDeleteBoard(&none, "file-2");
                StandIn.TEduBoardStandIn_onTEBGotoBoard("board-2", "file-1");
                StandIn.TEduBoardStandIn_onTEBGotoStep(3, 7);
                // The empty message becomes an empty field, which is why the expected line has two
                // spaces after "0".
                StandIn.TEduBoardStandIn_onTEBFileTranscodeProgress("a.pptx", "0", "", &result);
                StandIn.TEduBoardStandIn_onTEBAddTranscodeFile("file-3");
                StandIn.TEduBoardStandIn_onTEBAddImagesFile("file-4");
                StandIn.TEduBoardStandIn_onTEBVideoStatusChanged("file-5", TEduBoardVideoStatus.TEDU_BOARD_VIDEO_PAUSE, 1.5, 90.25);
                StandIn.TEduBoardStandIn_onTEBH5FileStatusChanged("file-6", TEduBoardH5FileStatus.TEDU_BOARD_H5_END);
                StandIn.TEduBoardStandIn_onTEBDeleteFile("file-7");
                StandIn.TEduBoardStandIn_onTEBSwitchFile("file-8");
                StandIn.TEduBoardStandIn_onTEBFileUploadProgress("b.pdf", 100, 400, 50, 0.25);
                StandIn.TEduBoardStandIn_onTEBFileUploadStatus("b.pdf", TEduBoardUploadStatus.TEDU_BOARD_UPLOAD_STATUS_FAILED, 404, "not found");

                // The list is checked right after the calls, so each event must be delivered, in
                // raising order, before its StandIn call returns.
                Assert.Equal(new[]
                {
                    "Error TEDU_BOARD_ERROR_CODE_LOAD_FAILED load failed",
                    "Warning TEDU_BOARD_WARNING_CODE_H5_PARAMS bad h5",
                    "Init",
                    "HistroyDataSyncCompleted",
                    "SyncData {\"a\":1}",
                    "UndoStatusChanged True",
                    "RedoStatusChanged False",
                    "RectSelected",
                    "ImageStatusChanged board-1 img.png TEDU_BOARD_IMAGE_STATUS_LOADED",
                    "SetBackgroundImage bg.png",
                    "BackgroundH5StatusChanged board-2 page.html TEDU_BOARD_BACKGROUND_H5_LOADFAILED",
                    "AddBoard [board-1,board-2] file-1",
                    "DeleteBoard [] file-2",
                    "GotoBoard board-2 file-1",
                    "GotoStep 3 7",
                    "FileTranscodeProgress a.pptx 0  task-1 3 0.5 Lesson 1280x720 12 https://files/lesson/ 50x0 https://files/lesson/thumbs/",
                    "AddTranscodeFile file-3",
                    "AddImagesFile file-4",
                    "VideoStatusChanged file-5 TEDU_BOARD_VIDEO_PAUSE 1.5 90.25",
                    "H5FileStatusChanged file-6 TEDU_BOARD_H5_END",
                    "DeleteFile file-7",
                    "SwitchFile file-8",
                    "FileUploadProgress b.pdf 100 400 50 0.25",
                    "FileUploadStatus b.pdf TEDU_BOARD_UPLOAD_STATUS_FAILED 404 not found",
                }, listener.Events);
            }
            foreach (IntPtr board in boards)
                Marshal.FreeHGlobal(board);
        }

        /// <summary>
        /// Writes text.Length + 1 bytes with no bounds check, so the text plus its terminator has
        /// to fit the field.
        /// </summary>
        private static unsafe void Put(sbyte* buffer, string text)
        {
            for (int n = 0; n < text.Length; ++n)
                buffer[n] = (sbyte)text[n];
            buffer[text.Length] = 0;
        }
    }
}
