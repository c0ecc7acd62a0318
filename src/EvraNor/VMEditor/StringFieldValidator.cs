/*
 * Accepts every character. Its distinct type lets AddValidator replace a numeric validator on
 * string inputs.
 */
using UnityEngine;

namespace EvraNor.VMEditor
{
    public class StringFieldValidator : InputFieldValidator
    {
        protected override char OnValidateInput(string text, int charIndex, char addedChar)
        {
            return base.OnValidateInput(text, charIndex, addedChar);
        }
    }
}
