/*
 * Input validators for TextMeshPro fields: each receives the current text, caret position and
 * typed character, edits text and pos itself, and returns the character to accept it or char 0 to
 * reject it. One keeps digits only; the other also inserts the bracket, space and dash of a phone
 * number as digits arrive.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (char)0;
        }
    }


    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            // Non-digits are refused before any formatting, so separators are only ever added by
            // the code below.
            if ((ch < '0' || ch > '9')) return (char)0;

            var len = text.Length;

            // Each pass overwrites pos, but text changes only when i equals the current length, so
            // the case for that length decides the result; from 14 characters up no case matches,
            // text stays unchanged and pos ends at 14.
            for (var i = 0; i < len + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == len) text = "(" + ch;
                        pos = 2;
                        continue;
                    case 1:
                        if (i == len) text += ch;
                        pos = 2;
                        continue;
                    case 2:
                        if (i == len) text += ch;
                        pos = 3;
                        continue;
                    // For example "(55" plus 5 becomes "(555) " with the caret at 6, past the
                    // added bracket and space.
                    case 3:
                        if (i == len) text += ch + ") ";
                        pos = 6;
                        continue;
                    // Lengths 4, 5 and 9 cover text that lacks the separators expected there,
                    // adding them before the digit.
                    case 4:
                        if (i == len) text += ") " + ch;
                        pos = 7;
                        continue;
                    case 5:
                        if (i == len) text += " " + ch;
                        pos = 7;
                        continue;
                    case 6:
                        if (i == len) text += ch;
                        pos = 7;
                        continue;
                    case 7:
                        if (i == len) text += ch;
                        pos = 8;
                        continue;
                    case 8:
                        if (i == len) text += ch + "-";
                        pos = 10;
                        continue;
                    case 9:
                        if (i == len) text += "-" + ch;
                        pos = 11;
                        continue;
                    case 10:
                        if (i == len) text += ch;
                        pos = 11;
                        continue;
                    case 11:
                        if (i == len) text += ch;
                        pos = 12;
                        continue;
                    case 12:
                        if (i == len) text += ch;
                        pos = 13;
                        continue;
                    case 13:
                        if (i == len) text += ch;
                        pos = 14;
                        continue;
                }
            }

            return ch;

        }
    }

}
