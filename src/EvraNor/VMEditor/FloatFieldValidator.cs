/*
 * Keystroke filter for float fields. Digits, the letter e, '.', ',', '+' and '-' pass, and
 * anything else is dropped.
 */
using UnityEngine;

namespace EvraNor.VMEditor
{
    public class FloatFieldValidator : InputFieldValidator
    {
        protected override char OnValidateInput(string text, int charIndex, char addedChar)
        {
            if (char.IsDigit(addedChar))
            {
                return addedChar;
            }
            else
            {
                char upper = char.ToUpper(addedChar);
                //there can be start with "-",it can follow "e"
                if (upper == 'E' || upper == '.' || upper == ',' || upper == '+' || upper == '-')
                {
                    return addedChar;
                }
            }

            // Returning the null character makes InputField discard the typed character. Position
            // is not checked here, so bad placement is caught only when the text is parsed.
            return (char)0;
        }
    }
}
