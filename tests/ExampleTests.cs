/*
 * Runs the example program's entry point in-process on a frames file and checks its exit code and
 * what it writes to standard output. Run swaps Console.Out for a StringWriter around the
 * reflective call and restores it in finally, so an exception from Main cannot leave later tests
 * writing into a captured buffer.
 */
using System;
using System.IO;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>The example program, as the README starts it.</summary>
    public class ExampleTests : IDisposable
    {
        private readonly TestHost test = new TestHost();

        public void Dispose() => test.Dispose();

        private static int Run(string framesFile, StringWriter output)
        {
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // Main receives the file name as its single string[] argument, and the int cast
                // requires Main to return an exit code.
                return (int)typeof(Host).Assembly.EntryPoint.Invoke(null, new object[] { new[] { framesFile } });
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ItPrintsThePropertiesOfBothPluginsFromTheFrames()
        {
            var output = new StringWriter();
            Assert.Equal(0, Run(Path.Combine(AppContext.BaseDirectory, "session.json"), output));
            string[] lines = output.ToString().Split(Environment.NewLine);
            Assert.Contains("IRacingExtraProperties.iRacing_Player_CarNumber = 7", lines);
            Assert.Contains("IRacingExtraProperties.Chat_Message_LastSent = #fuel +5l", lines);
            Assert.Contains("IRacingExtraProperties.SLB_Driver_02_PositionDisplayed = 2", lines);
            Assert.Contains("ExtraInputProperties.Gear = 3", lines);
        }

        [Fact]
        public void AFramesFileThatCantBeReadFails()
        {
            var output = new StringWriter();
            Assert.Equal(1, Run(Path.Combine(AppContext.BaseDirectory, "missing.json"), output));
            // An unreadable file gives exit code 1 with nothing at all on standard output.
            Assert.Equal("", output.ToString());
        }
    }
}
