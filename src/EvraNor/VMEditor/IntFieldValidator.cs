/*
 * Keystroke filter that keeps only digits, so a minus sign cannot be typed into integer fields.
 */
using UnityEngine;

namespace EvraNor.VMEditor
{
    public class IntFieldValidator : InputFieldValidator
    {
        protected override char OnValidateInput(string text, int charIndex, char addedChar)
        {
            if (char.IsDigit(addedChar))
            {
                return addedChar;
            }

            return (char)0;
        }
    }
}
