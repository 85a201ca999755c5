/*
 * Opens one board in a WinForms window. Global SDK setup runs first: it prints the version and the
 * render process handle, points the SDK log at a file and turns on offscreen rendering. Only after
 * that is a controller created. The controller gets a listener that prints errors, warnings and
 * frame sizes, and its render view is docked into the form. Application.Run blocks until the
 * window closes, and the FormClosed handler then disposes the controller.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TEduBoardCSharp;

namespace TEduBoardExample
{
    /// <summary>
    /// Prints the board's errors, warnings and offscreen frames.
    /// </summary>
    internal class ConsoleCallback : TEduBoardCallback
    {
        public override void onTEBError(TEduBoardErrorCode code, string msg)
        {
            Console.WriteLine("error {0}: {1}", code, msg);
        }

        public override void onTEBWarning(TEduBoardWarningCode code, string msg)
        {
            Console.WriteLine("warning {0}: {1}", code, msg);
        }

        public override void onTEBOffscreenPaint(byte[] buffer, uint width, uint height, Rectangle[] dirtyRects)
        {
            // Each Rectangle prints in its ToString form, so a full 64x48 frame shows as
            // {X=0,Y=0,Width=64,Height=48}, and several dirty areas are separated by spaces.
            Console.WriteLine("frame {0}x{1}, {2} bytes, dirty {3}", width, height, buffer.Length, string.Join(" ", dirtyRects));
        }
    }

    internal static class Program
    {
        /// <summary>
        /// Shows a board in a window. The first argument is the SDK's log file, a file in the temp
        /// folder when there is none.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Console.WriteLine("SDK version: {0}", TEduBoardController.GetTEduBoardVersion());
            Console.WriteLine("render process handle: {0}", TEduBoardController.GetTEduBoardRenderProcessHandler());

            // With no argument the log goes to TEduBoardExample.log in the user's temp folder.
            string logPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "TEduBoardExample.log");
            TEduBoardController.SetTEduBoardLogFilePath(logPath);
            Console.WriteLine("SDK log: {0}", logPath);
            TEduBoardController.EnableTEduBoardOffscreenRender();

            var controller = new TEduBoardController();
            controller.AddCallback(new ConsoleCallback());

            var form = new Form { Text = "TEduBoard example", ClientSize = new Size(800, 450) };
            TEduBoardRenderView view = controller.GetBoardRenderView();
            // Filling the client area makes the view take the form's size, first 800x450 and then
            // each resize; a new view size is what brings a fresh offscreen frame.
            view.Dock = DockStyle.Fill;
            form.Controls.Add(view);
            form.FormClosed += (sender, e) => controller.Dispose();
            Application.Run(form);
        }
    }
}
