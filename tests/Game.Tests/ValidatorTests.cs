/*
 * Types characters into a named input validator through the host's type command and keeps only the
 * per-character lines, which start with a quote.
 */
using System.Linq;
using Xunit;

public class ValidatorTests
{
    // Each typed character prints a line: the text after it, marked "refused" when the validator returned 0.
    static string[] Type(string kind, string chars) => new Session().Run($"type {kind} {chars}").Split('\n').Where(l => l.StartsWith("'")).ToArray();

    [Fact]
    public void DigitValidatorAppendsDigitsAndRefusesALetter()
    {
        var lines = Type("digits", "1a2");
        Assert.Equal("'2': \"12\"", lines[^1]);
        Assert.Equal(new[] { "'a' refused: \"1\"" }, lines.Where(l => l.Contains("refused")));
    }

    [Fact]
    public void PhoneValidatorFormatsTenDigitsAndRefusesALetter()
    {
        // The phone text is formatted as it goes, so it already reads "(555) " when the letter is
        // refused.
        var lines = Type("phone", "555a1234567");
        Assert.Equal("'7': \"(555) 123-4567\"", lines[^1]);
        Assert.Equal(new[] { "'a' refused: \"(555) \"" }, lines.Where(l => l.Contains("refused")));
    }
}
