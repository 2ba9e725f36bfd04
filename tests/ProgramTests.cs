/*
 * Runs the built program as a separate dotnet process for each case and checks what it prints, its
 * exit code, and what it leaves in the stub's store file. xUnit makes a new instance per test, so
 * each test gets its own unused file path, passed to the child through WMI_STUB_FILE, and Dispose
 * removes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ChangePcDescription.Tests
{
    // Main reads Environment.GetCommandLineArgs(), so each test starts the built program as a process
    // with its own WMI_STUB_FILE.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Only a path: nothing creates the file, so a test starts with no stored description
        /// unless it writes one.
        /// </summary>
        private readonly string storeFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

        public void Dispose()
        {
            File.Delete(storeFile);
        }

        private (string Output, int ExitCode) Run(params string[] switches)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ChangePcDescription.dll"));
            foreach (var s in switches)
            {
                start.ArgumentList.Add(s);
            }
            // The stub reads this variable once, when its static field first initializes, so it
            // must be in the child's environment at start.
            start.Environment["WMI_STUB_FILE"] = storeFile;

            using (var process = Process.Start(start))
            {
                // Reading all output before waiting keeps a full output pipe from blocking the
                // child while we wait.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (output, process.ExitCode);
            }
        }

        [Fact]
        public void Change_SetsDescriptionThatTheNextRunFinds()
        {
            // The first run finds no file, so the found description is empty, which leaves a
            // trailing space.
            Assert.Equal("Trying change PC description to Office PC\n-> found description \n-> changed to new description Office PC\n",
                Run("/change", "Office PC").Output);

            Assert.Contains("-> found description Office PC\n-> changed to new description Lab PC", Run("/change", "Lab PC").Output);
        }

        [Fact]
        public void Delete_ClearsDescription()
        {
            File.WriteAllText(storeFile, "Office PC");

            Assert.Equal("Trying delete PC description\n-> found description Office PC\n-> delete description\n", Run("/delete").Output);
            Assert.Equal("", File.ReadAllText(storeFile));
        }

        [Fact]
        public void Switches_RunInOrderInAnyCase()
        {
            // The upper-case switch still matches, and the change runs before the delete.
            var output = Run("/CHANGE", "X", "/delete").Output;

            Assert.Contains("-> changed to new description X\nTrying delete PC description\n-> found description X\n", output);
            Assert.Equal("", File.ReadAllText(storeFile));
        }

        [Theory]
        [InlineData("/change")]
        [InlineData("/change", "  ")]
        public void Change_WithoutValue_ChangesNothing(params string[] switches)
        {
            // A missing or blank value prints nothing and never writes the file.
            Assert.Equal("", Run(switches).Output);
            Assert.False(File.Exists(storeFile));
        }

        [Fact]
        public void FailedWrite_IsPrintedAndExitsNormally()
        {
            // A directory at the store path reads as no file, so the description is empty, but the
            // write throws.
            Directory.CreateDirectory(storeFile);

            var (output, exitCode) = Run("/delete");

            Assert.Contains("Catch error:", output);
            Assert.Equal(0, exitCode);
            // Removed here because Dispose deletes only a file.
            Directory.Delete(storeFile);
        }
    }
}
