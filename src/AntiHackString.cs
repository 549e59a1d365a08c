/*
 * Holds a string in memory as two copies, each XOR-masked character by character with a different
 * int: a fixed key and a random mask chosen per instance. The getter returns the string only when
 * both copies unmask to the same text, and returns null otherwise. Saving and loading go through
 * the base class, with an identity parser.
 */
using System;
using UnityEngine;
public class AntiHackString : AntiHackBase<string> {
    private const int XOR_KEY = 1532713819;
    private const string UNIQUE_DELIMITER = "384W907";

    string strValue;
    int dynamicXor = new System.Random().Next();
    public override string p_value {
        get {
            if (strValue == null) {
                // A null that was set on purpose also ends up here, so it reads back as null but
                // logs this warning.
                Debug.LogWarning("returned null ,1");
                return null;
            }
            // For an empty string, the setter stores only the delimiter; RemoveEmptyEntries then
            // drops both halves, so reading it back gives null.
            string[] parsedValues = strValue.Split( new string[] { UNIQUE_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
            if (parsedValues.Length != 2) {
                Debug.LogWarning("returned null ,2");
                return null;
            }
            string ValA = CalcXor(parsedValues[0], XOR_KEY);
            string ValB = CalcXor(parsedValues[1], dynamicXor);

            if (ValA.Equals(ValB)) {
                return ValA;
            } else {
                Debug.LogWarning("returned null ,3");
                return null;
            }

        }

        set {
            if (value == null) {
                strValue = null;
            } else {
                string ValA = CalcXor(value, XOR_KEY);
                string ValB = CalcXor(value, dynamicXor);
                strValue = ValA + UNIQUE_DELIMITER + ValB;
            }            
        }
    }

    public AntiHackString() : base() {
    }

    public AntiHackString(string key) : base(key) {
    }

    public override void SaveToPrefs() {
        SaveToDisc();
    }

    public override void LoadFromPrefs() {
        LoadFromDisc(ReturnString);
    }

    /// <summary>
    /// Identity parser: the loaded text is already the value.
    /// </summary>
    public string ReturnString(string str) {
        return str;
    }

    /// <summary>
    /// XORs each UTF-16 character with one byte from BitConverter.GetBytes(xorVal), cycling through
    /// the four bytes, so the fifth character reuses the first byte. Applying it again with the
    /// same int restores the original text, which is how the getter unmasks both copies.
    /// </summary>
    public string CalcXor(string str, int xorVal) {
        char[] charArray = str.ToCharArray();
        char[] charXorArray = new char[str.Length];
        byte[] xorArray = BitConverter.GetBytes(xorVal);
        for (int i = 0; i < charArray.Length; i++) {
            charXorArray[i] = (char)(charArray[i] ^ xorArray[i % xorArray.Length]);
        }
        return new string(charXorArray);
    }

    
}
