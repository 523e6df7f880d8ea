/*
 * Tests the subCar program end to end by loading its assembly, calling its entry point in a
 * temporary folder, and checking both the console text and the dati.xls bytes it produces. The
 * shared helper changes Console.Out and the process current directory, which are global to every
 * test.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace subCar.Tests
{
    public class ProgramTests
    {
        // Runs the program's Main in a folder (a fresh one by default) holding pippo.txt; returns what it printed and dati.xls.
        static (string, byte[]) Run(string input, string dir = null)
        {
            dir ??= Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "pippo.txt"), input);
            TextWriter oldOut = Console.Out;
            StringWriter sw = new StringWriter();
            // Main gets no arguments, so it must find its files through the current directory;
            // this setting persists after Run returns.
            Directory.SetCurrentDirectory(dir);
            Console.SetOut(sw);
            try
            {
                // Reflection wraps anything Main throws in TargetInvocationException, which
                // ThrowsAny still accepts.
                Assembly.Load("subCar").EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restoring in finally keeps a throwing Main from leaving later output captured in
                // sw.
                Console.SetOut(oldOut);
            }
            return (sw.ToString(), File.ReadAllBytes(Path.Combine(dir, "dati.xls")));
        }

        [Fact]
        public void ReplacesEveryPointAndCountsThem()
        {
            var (output, bytes) = Run("1.5;2.25\r\nabc.");
            // Three points become commas, two inside numbers and the trailing one after abc, while
            // CRLF passes through unchanged.
            Assert.Equal("1,5;2,25\r\nabc,"u8.ToArray(), bytes);
            Assert.StartsWith("File Aperto", output);
            Assert.Contains("Finito! 3 occorrenze trovate e sostituite", output);
            Assert.Contains("File dati.xls creato.", output);
        }

        [Fact]
        public void EmptyInputGivesEmptyOutputAndZero()
        {
            var (output, bytes) = Run("");
            Assert.Empty(bytes);
            Assert.Contains("Finito! 0 occorrenze", output);
        }

        [Fact]
        public void InputIsClosedWhenOutputCannotBeCreated()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // A directory already named dati.xls makes creating the output file fail.
            Directory.CreateDirectory(Path.Combine(dir, "dati.xls"));
            Assert.ThrowsAny<Exception>(() => Run("", dir));
            // Only a closed input can be opened without sharing.
            File.Open(Path.Combine(dir, "pippo.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }
    }
}
