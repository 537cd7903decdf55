/*
 * Names the label states TokenParser records as it enters a brace label and steps back out of it.
 */
using NUnit.Framework;

/////////////////////////////////////////////////////////////////////
// TokenParser
/////////////////////////////////////////////////////////////////////
namespace ReplacementTemplateEngine
{
    public enum ParserMode
    {
        None,
        EnterLabel,
        LeaveLabel,
    }
}
