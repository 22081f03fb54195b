/*
 * Formats digits typed into a TextMeshPro input field as (123) 456-7890. Each accepted digit is
 * appended together with the bracket, space or dash its position needs, and the caret position is
 * moved past it. Non-digits are rejected by returning the null character, and every call writes a
 * log message.
 */
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Example of a custom validator that only accepts numeric values.
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // Check for valid characters.            
            if (ch < '0' || ch > '9')
                return (char)0;
            

            // Only the iteration where i equals the current length appends anything, but every
            // iteration assigns pos, so pos ends as the value from the last case reached. Text of
            // 14 or more characters matches no case on its later iterations, so it is not extended
            // and pos ends at 14.
            int length = text.Length;

            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // Empty text starts the bracket: typing 5 gives "(5" with pos 2.
                    case 0:
                        if (i == length)
                            text += "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch;
                        pos = 3;
                        break;
                    case 3:
                        // Example: text "(12" with ch '3' appends "3) ", giving "(123) " with pos
                        // 6.
                        if (i == length)
                            text += ch + ") ";
                        pos = 6;
                        break;
                    // Cases 4, 5 and 9 handle text that stops just before a separator by adding
                    // the missing separator ahead of the digit.
                    case 4:
                        if (i == length)
                            text += ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text += ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                            text += ch;
                        pos = 8;
                        break;
                    case 8:
                        if (i == length)
                            text += ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                            text += "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text += ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch;
                        pos = 13;
                        break;
                    case 13:
                        if (i == length)
                            text += ch;
                        pos = 14;
                        break;
                }


            }

            return ch;
        }
    }
}
