/*
 * Formats digits typed into a TextMeshPro input field as a phone number of the form "(555)
 * 123-4567", inserting the bracket, space and hyphen itself. Non-digits are rejected by returning
 * the null character; a digit is appended according to the current text length, and the caret is
 * moved past whatever was added.
 */
using System;

namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {

        /// <summary>
        /// Only the iteration where i equals the old length changes text, but every iteration sets
        /// pos, so pos ends at the value of the highest branch reached, at most i = 13; characters
        /// already in the text are never checked again.
        /// </summary>
        public override char Validate(ref string text, ref int pos, char ch)
        {
            UnityEngine.Debug.Log("Trying to validate...");
            
            // We only support numeric characters
            if (ch < '0' || ch > '9')
                return (char)0;

            // Length of string before new character is added.
            int length = text.Length;

            // Validate characters entered "(###) ### - ####"            
            for (int i = 0; i < length + 1; i++)
            {
                if (i == 0) // 1st digit in AREA CODE.
                {                    
                    // Example: empty text and '5' give "(5" with pos 2.
                    if (i == length) text = "(" + ch;
                    pos = 2;
                    continue;
                }

                if (i == 1) // 2nd digit in AREA CODE.
                {                    
                    if (i == length) text += ch;
                    pos = 2;
                    continue;
                }

                if (i == 2) // 3rd number in AREA CODE.
                {                    
                    if (i == length) text += ch;
                    pos = 3;
                    continue;
                }

                if (i == 3) // Adding closed bracket & space to AREA CODE.
                {                    
                    // Example: "(55" plus '5' gives "(555) " with pos 6, so the next digit takes
                    // the i = 6 branch.
                    if (i == length) text += ch + ") ";
                    pos = 6;
                    continue;
                }

                if (i == 4) // 1st number after area code.
                {                    
                    if (i == length) text += ") " + ch;
                    pos = 7;
                    continue;
                }

                if (i == 5) // 2nd number after area code.
                {                    
                    if (i == length) text += " " + ch;
                    pos = 7;
                    continue;
                }

                if (i == 6) // 3rd number after area code.
                {                    
                    if (i == length) text += ch;
                    pos = 7;
                    continue;
                }

                if (i == 7)
                {                    
                    if (i == length) text += ch;
                    pos = 8;
                    continue;
                }

                if (i == 8) // Adding hyphen after 6 digits.
                {                    
                    // Example: "(555) 12" plus '3' gives "(555) 123-" with pos 10, so the next
                    // digit takes the i = 10 branch.
                    if (i == length) text += ch + "-";
                    pos = 10;
                    continue;
                }

                if (i == 9) // Adding hyphen after 6 digits.
                {                    
                    if (i == length) text += "-" + ch;
                    pos = 11;
                    continue;
                }

                if (i == 10)
                {                    
                    if (i == length) text += ch;
                    pos = 11;
                    continue;
                }

                if (i == 11)
                {                    
                    if (i == length) text += ch;
                    pos = 12;
                    continue;
                }

                if (i == 12)
                {                    
                    if (i == length) text += ch;
                    pos = 13;
                    continue;
                }

                if (i == 13)
                {                    
                    // Example: "(555) 123-456" plus '7' gives "(555) 123-4567" with pos 14; at
                    // length 14 no branch appends, so the text stays the same and pos stays 14,
                    // yet ch is still returned.
                    if (i == length) text += ch;
                    pos = 14;
                    continue;
                }

            }

            return ch;
        }
    }
}
