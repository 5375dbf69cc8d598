/*
 * Keeps UTF-16 surrogate characters, such as many emoji, out of the InputField on this object.
 * Returning '\0' from onValidateInput makes the InputField drop the typed character.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class ValidateInputText : MonoBehaviour {
    private InputField input;
 
    void Start()
    {
        input = gameObject.GetComponent<InputField>();
        input.onValidateInput += delegate (string text, int charIndex, char addedChar) { return ValidateInput(text, charIndex, addedChar); };
    }

     public char ValidateInput(string text, int charIndex, char addedChar) {
        // Both halves of a surrogate pair are surrogates, so each one is dropped.
        if (char.IsSurrogate(addedChar)) {
            addedChar = '\0';
        }

        return addedChar;
    }
}
