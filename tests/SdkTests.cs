/*
 * Checks the SDK's static entry points: the version string, the log file that the SDK's own calls
 * write into, and the render process handle. The attribute turns off parallel runs for the whole
 * assembly, so every test class here and in the other files runs one at a time.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

// The stand-in's state and WinForms are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TEduBoardCSharp.Tests
{
    public class SdkTests
    {
        [Fact]
        public void VersionIsTheSdksOwn()
        {
            // The managed wrapper converts the native byte string into a .NET string.
            Assert.Equal("2.0.0-standin", TEduBoardController.GetTEduBoardVersion());
        }

        [Fact]
        public void SdkLogGoesToTheFileSet()
        {
            // GetTempFileName creates a new empty file, so the file can only hold the lines these
            // two calls write.
            string path = Path.GetTempFileName();
            Assert.True(TEduBoardController.SetTEduBoardLogFilePath(path));
            Assert.True(TEduBoardController.EnableTEduBoardOffscreenRender());

            // Each call writes one line with its name and argument; the parameterless Enable logs
            // 30, which is the maxFps value the wrapper passes.
            Assert.Equal(new[] { "SetTEduBoardLogFilePath(" + path + ")", "EnableTEduBoardOffscreenRender(30)" },
                File.ReadAllLines(path));
        }

        [Fact]
        public void RenderProcessHandleIsThisProcess()
        {
            // The wrapper's handle, read as an integer, must equal this process's id.
            Assert.Equal(Process.GetCurrentProcess().Id, TEduBoardController.GetTEduBoardRenderProcessHandler().ToInt32());
        }
    }
}
