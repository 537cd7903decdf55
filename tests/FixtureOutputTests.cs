/*
 * Runs fixture methods of NormalUnitTests and TokenParser and compares the lines they write to
 * Trace with values built from TestObjects. A helper captures Trace output through a listener
 * attached only for one call, and the case source passes each fill method as a factory so that
 * every case gets a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NUnit.Framework;

namespace ReplacementTemplateEngine.Tests
{
    [TestFixture]
    public class FixtureOutputTests
    {
        // Runs a fixture method as the runner does and gives the non-empty lines it wrote to Trace.
        static string[] _TraceLines(Action job)
        {
            var writer = new StringWriter();
            var listener = new TextWriterTraceListener(writer);
            Trace.Listeners.Add(listener);
            try
            {
                job();
            }
            finally
            {
                // Removing the listener in finally keeps later tests from writing into this
                // writer, even when the job throws.
                Trace.Listeners.Remove(listener);
            }

            // Empty pieces are dropped, including the trailing one after the last WriteLine.
            return writer.ToString().Split(Environment.NewLine).Where(line => line.Length > 0).ToArray();
        }

        static IEnumerable<TestCaseData> _Fills()
        {
            // The Func defers building the fixture until the test runs, so no instance is shared
            // between cases.
            yield return new TestCaseData((Func<Action>)(() => new NormalUnitTests().StringReplace)).SetArgDisplayNames("StringReplace");
            yield return new TestCaseData((Func<Action>)(() => new NormalUnitTests().RegexReplace)).SetArgDisplayNames("RegexReplace");
            yield return new TestCaseData((Func<Action>)(() => new NormalUnitTests().FastReplacer)).SetArgDisplayNames("FastReplacer");
            yield return new TestCaseData((Func<Action>)(() =>
            {
                // The runner calls Test2 before Test3 on one instance.
                var parser = new TokenParser();
                parser.Test2();
                // The returned delegate stays bound to this parser, so Test3 sees the state Test2
                // left.
                return parser.Test3;
            })).SetArgDisplayNames("Test3");
        }

        [TestCaseSource(nameof(_Fills))]
        public void FillWritesOneAnchorPerNewsItem(Func<Action> prepare)
        {
            // One anchor is expected per entry, in the order NewsItems enumerates, with the key as
            // href and the value as text.
            var expected = TestObjects.NewsItems.Select(news => "<a href=\"" + news.Key + "\">" + news.Value + "</a><br />");

            Assert.That(_TraceLines(prepare()), Is.EqualTo(expected));
        }

        [Test]
        public void Test1WritesEachCharacterOnItsOwnLine()
        {
            var expected = TestObjects.TEMPLATE_STRING.Select(c => c.ToString());

            Assert.That(_TraceLines(new TokenParser().Test1), Is.EqualTo(expected));
        }

        [Test]
        public void Test2WritesTheFiveTokens()
        {
            var expected = new[] { "<a href=\"", "{url}", "\">", "{title}", "</a><br />" };

            Assert.That(_TraceLines(new TokenParser().Test2), Is.EqualTo(expected));
        }
    }
}
