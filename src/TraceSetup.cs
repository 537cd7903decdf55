using System.Diagnostics;
using NUnit.Framework;

namespace ReplacementTemplateEngine
{
    // Hands what the fixtures write with Trace on to the runner's output.
    [SetUpFixture]
    public sealed class TraceSetup
    {
        [OneTimeSetUp]
        public void AddConsoleListener()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
        }
    }
}
