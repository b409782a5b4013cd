using TMPro;
using UnityEngine;
using Xunit;

public class ValidatorTests
{
    static string Type(TMP_InputValidator validator, string chars, out int refused)
    {
        string text = "";
        int pos = 0;
        refused = 0;
        foreach (var ch in chars)
        {
            if (validator.Validate(ref text, ref pos, ch) == 0) refused++;
        }
        return text;
    }

    [Fact]
    public void DigitValidatorAppendsDigitsAndRefusesALetter()
    {
        Assert.Equal("12", Type(ScriptableObject.CreateInstance<TMP_DigitValidator>(), "1a2", out var refused));
        Assert.Equal(1, refused);
    }

    [Fact]
    public void PhoneValidatorFormatsTenDigitsAndRefusesALetter()
    {
        Assert.Equal("(555) 123-4567", Type(ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>(), "555a1234567", out var refused));
        Assert.Equal(1, refused);
    }
}
