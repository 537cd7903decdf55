// Stand-in for FastReplacer of the Omega.Alpha.Common library, which cannot be had here. Written from
// its one caller: it holds the text appended so far and puts text in place of a token in all of it.
using System;
using System.Text;

namespace Omega.Alpha.Common
{
    public sealed class FastReplacer
    {
        readonly string _tokenOpen;
        readonly string _tokenClose;
        readonly StringComparison _comparison;
        readonly StringBuilder _text = new StringBuilder();

        public FastReplacer(string tokenOpen, string tokenClose, bool caseSensitive)
        {
            _tokenOpen = tokenOpen;
            _tokenClose = tokenClose;
            _comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        }

        public void Append(string text)
        {
            _text.Append(text);
        }

        /// <summary>
        /// Puts text in place of every occurrence of token, which must be written between the open
        /// and close strings given to the constructor.
        /// </summary>
        public void Replace(string token, string text)
        {
            if (token.Length < _tokenOpen.Length + _tokenClose.Length
                || !token.StartsWith(_tokenOpen, StringComparison.Ordinal)
                || !token.EndsWith(_tokenClose, StringComparison.Ordinal))
            {
                throw new ArgumentException("The token must stand between '" + _tokenOpen + "' and '" + _tokenClose + "'.", nameof(token));
            }

            var replaced = _text.ToString().Replace(token, text, _comparison);
            _text.Clear().Append(replaced);
        }

        public override string ToString()
        {
            return _text.ToString();
        }
    }
}
