/*
 * Checks the command-line parser and the search for programs on PATH. Parse hands the given argv
 * to CLI.argumentParser with the other optional arguments left unset, so Argu's own errors come
 * through as ArguParseException.
 */
using System;
using System.Linq;
using Argu;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;

namespace BRIVOLIX.Core.UIServer.Tests
{
    public class CommandLineTests
    {
        static ParseResults<CLI.Arguments> Parse(params string[] argv) =>
            CLI.argumentParser.Parse(FSharpOption<string[]>.Some(argv), null, null, null, null);

        [Fact]
        public void WaitForDebuggerParses()
        {
            var results = Parse("--wait-for-debugger");

            // The flag shows up as a Wait_For_Debugger result among all results.
            Assert.Contains(results.GetAllResults(null), argument => argument.IsWait_For_Debugger);
        }

        [Fact]
        public void AnUnknownArgumentIsRefusedWithArgusMessage()
        {
            var refused = Assert.Throws<ArguParseException>(() => Parse("--no-such-option"));

            Assert.Contains("unrecognized argument: '--no-such-option'", refused.Message);
        }
    }

    public class ProcessUtilsTests
    {
        [Fact]
        public void FindOneOfFilesOnPathFindsAFileOnPathAndThrowsForNamesItCannotFind()
        {
            // The first name is not on PATH, so the search goes on to "sh" and returns its full
            // path.
            var found = ProcessUtils.findOneOfFilesOnPath(ListModule.OfArray(new[] { "no-such-command-4711", "sh" }));

            Assert.True(System.IO.File.Exists(found));
            Assert.Equal("sh", System.IO.Path.GetFileName(found));
            // When no name is found it throws an Exception whose message includes the name sought.
            var missing = Assert.Throws<Exception>(() => ProcessUtils.findOneOfFilesOnPath(ListModule.OfArray(new[] { "no-such-command-4711" })));
            Assert.Contains("no-such-command-4711", missing.Message);
        }
    }
}
