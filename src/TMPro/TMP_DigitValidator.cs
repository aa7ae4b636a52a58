using System;
using UnityEngine;
using UnityEngine.UI;


namespace TMPro
{
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {

        // Custom text input validation function for only numbers between 0 and 9.
        public override char Validate(ref string text, ref int pos, char ch)
        { 
            // Any other character returns (char)0, which rejects it. An accepted digit moves the
            // caret one position past it.
            if (ch >= '0' && ch <= '9') // Allow numbers 0 and 9.
            {
                text += ch;
                pos += 1;
                return ch;
            }                

            return (char)0; 
        }               
    }
}
