/*
 * Renders the same anchor-tag template for each fixed URL/title pair in four ways and writes the
 * results to Trace: chained string Replace, a regex with a match callback, a FastReplacer built
 * per item, and a hand-written tokenizer. TokenParser splits the template once into text runs and
 * brace labels. Test3 then walks that token list for every pair, swapping "{url}" and "{title}"
 * and copying the other text as it is. The parser keeps its state in fields, so ParseTemplate must
 * run before _tokens is read, and each call replaces the previous result.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using NUnit.Framework;
using Omega.Alpha.Common;

/////////////////////////////////////////////////////////////////////
// 模板替换引擎
/////////////////////////////////////////////////////////////////////
namespace ReplacementTemplateEngine
{
    // Unit testing
    public sealed class TestObjects
    {
        /// <summary>
        /// Ten URL-to-title pairs; each produces one rendered line in every test.
        /// </summary>
        public static readonly Dictionary<string, string> NewsItems = new Dictionary<string, string>()
        {
            {"http://news.qq.com/a/20120330/001077.htm","7名塔利班人员乔装女性 欲打入北约内部被捕"},
            {"http://news.qq.com/a/20120330/001409.htm","乌克兰遭轮奸焚烧少女伤重不治离世"},
            {"http://news.qq.com/a/20120330/001288.htm","国际空间站宇航员拍到北马里亚纳一火山喷发"},
            {"http://news.qq.com/a/20120330/001535.htm","土耳其同性恋男子可免除兵役 须提供确凿证据"},
            {"http://news.qq.com/a/20120330/000874.htm","英首相卡梅伦公布宴客名单 否认为筹款聚餐"},
            {"http://news.qq.com/a/20120329/001774.htm","孩子飞行途中胡闹不守秩序 全家四口被赶下飞机"},
            {"http://news.qq.com/a/20120329/001771.htm","男子上厕所时抽水马桶突然爆炸 大腿和背部受伤"},
            {"http://news.qq.com/a/20120329/001685.htm","美国总统奥巴马有意与林书豪切磋球艺"},
            {"http://news.qq.com/a/20120329/001696.htm","法国家长与教师联合抵制家庭作业 称加剧不平等"},
            {"http://news.qq.com/a/20120329/001650.htm","印尼政府称超短裙“色情” 欲对其颁布禁令"},
        };

        /// <summary>
        /// Holds the labels {url} and {title} once each; the doubled quotes in the verbatim string
        /// become single quote characters.
        /// </summary>
        public const string TEMPLATE_STRING = @"<a href=""{url}"">{title}</a><br />";
    }

    // Normal test
    [TestFixture]
    public class NormalUnitTests
    {
        [Test]
        public void StringReplace()
        {
            var builder = new StringBuilder();

            foreach (var news in TestObjects.NewsItems)
            {
                var line = TestObjects.TEMPLATE_STRING.Replace("{url}", news.Key).Replace("{title}", news.Value);
                builder.AppendLine(line);
            }

            Trace.WriteLine(builder.ToString());
        }

        [Test]
        public void RegexReplace()
        {
            var builder = new StringBuilder();

            foreach (var news in TestObjects.NewsItems)
            {
                // Group 1 captures the label name without its braces, so "url" picks the key and
                // the only other possible match, "title", picks the value.
                var line = Regex.Replace(TestObjects.TEMPLATE_STRING, @"\{(url|title)\}", match => match.Groups[1].Value == "url" ? news.Key : news.Value);
                builder.AppendLine(line);
            }

            Trace.WriteLine(builder.ToString());
        }

        [Test]
        public void FastReplacer()
        {
            var builder = new StringBuilder();

            foreach (var news in TestObjects.NewsItems)
            {
                // A new instance for each pair, so every item starts from its own Append of the
                // template.
                var fastReplacer = new FastReplacer("{", "}", true);
                fastReplacer.Append(TestObjects.TEMPLATE_STRING);
                fastReplacer.Replace("{url}",news.Key);
                fastReplacer.Replace("{title}", news.Value);

                builder.AppendLine(fastReplacer.ToString());
            }

            Trace.WriteLine(builder.ToString());
        }
    }

    // TokenParser
    [TestFixture]
    public sealed class TokenParser
    {
        const char _LABEL_OPEN_CHAR = '{';
        const char _LABEL_CLOSE_CHAR = '}';

        /// <summary>
        /// _tokens holds text runs and labels in template order; _temp gathers the characters of
        /// the token being built.
        /// </summary>
        readonly List<string> _tokens = new List<string>();
        readonly StringBuilder _temp = new StringBuilder();
        /// <summary>
        /// _lastMode lets _LeaveMode restore the mode that was in effect before the latest
        /// _EnterMode; only one earlier mode is kept.
        /// </summary>
        ParserMode _currentMode = ParserMode.None;
        ParserMode _lastMode = ParserMode.None;

        /// <summary>
        /// Flushes pending text as its own token before a label begins, so text before a '{' never
        /// merges with the label.
        /// </summary>
        void _EnterMode( ParserMode mode )
        {
            if (_temp.Length > 0)
            {
                _tokens.Add(_temp.ToString());
                _temp.Clear();
            }

            _lastMode = _currentMode;
            _currentMode = mode;
        }

        /// <summary>
        /// Flushes the finished label, closing brace included, so the next characters start a new
        /// token.
        /// </summary>
        void _LeaveMode()
        {
            if (_temp.Length > 0)
            {
                _tokens.Add(_temp.ToString());
                _temp.Clear();
            }

            _currentMode = _lastMode;
        }

        /// <summary>
        /// Each call starts from an empty _tokens, so it holds the tokens of the template given last.
        /// Null or empty input leaves it empty.
        /// </summary>
        public void ParseTemplate(string template)
        {
            _tokens.Clear();
            if (string.IsNullOrEmpty(template)) return;

            // For TEMPLATE_STRING this yields five tokens: <a href=", {url}, ">, {title} and
            // </a><br />.
            var length = template.Length;
            for (int i = 0; i < length; i++)
            {
                var c = template[i];
                switch(c)
                {
                    case _LABEL_OPEN_CHAR:
                        // The flush must happen before the brace is appended, so that '{' opens
                        // the new token instead of ending the old one.
                        _EnterMode(ParserMode.EnterLabel);
                        _temp.Append(c);
                        break;
                    case _LABEL_CLOSE_CHAR:
                        // Appending before leaving keeps '}' inside the label token.
                        _temp.Append(c);
                        _LeaveMode();
                        break;
                    default:
                        _temp.Append(c);
                        break;
                }
            }

            // rest
            if (_temp.Length > 0)
            {
                // Text after the last '}', here </a><br />, has no closing brace to flush it.
                _tokens.Add(_temp.ToString());
                _temp.Clear();
            }
        }

        [Test]
        public void Test1()
        {
            var builder = new StringBuilder();
            var input = TestObjects.TEMPLATE_STRING;
            // Prints each character on its own line, showing the raw input the parser walks.
            for(int i=0; i<input.Length; i++)
            {
                var c = input[i];
                builder.AppendLine(c.ToString(CultureInfo.InvariantCulture));
            }

            Trace.WriteLine(builder.ToString());
        }

        [Test]
        public void Test2()
        {
            ParseTemplate(TestObjects.TEMPLATE_STRING);
            foreach (var token in _tokens)
            {
                Trace.WriteLine(token);
            }
        }

        [Test]
        public void Test3()
        {
            ParseTemplate(TestObjects.TEMPLATE_STRING);
            foreach (var pair in TestObjects.NewsItems)
            {
                foreach(var token in _tokens)
                {
                    // Tokens are matched by exact text with braces included; any other label is
                    // written out literally.
                    switch(token)
                    {
                        case "{url}":
                            Trace.Write(pair.Key);
                            break;
                        case "{title}":
                            Trace.Write(pair.Value);
                            break;
                        default:
                            Trace.Write(token);
                            break;
                    }
                }
                // Trace.Write adds no newline, so this ends the line for the current pair.
                Trace.WriteLine(string.Empty);
            }
        }
    }
}
