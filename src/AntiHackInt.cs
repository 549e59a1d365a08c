/*
 * Holds an int in memory only as two XOR-masked copies: one masked with a fixed key and one with a
 * random mask chosen per instance. The getter returns the number only when both copies unmask to
 * the same value; otherwise it logs and returns 0. Saving and loading go through the base class,
 * with int.Parse as the parser.
 */
using System;
using UnityEngine;

public class AntiHackInt : AntiHackBase<int> {
    private const int XOR_KEY = 1532713819;
    private const string UNIQUE_DELIMITER = "384W907";

    string m_strValue;
    /// <summary>
    /// Field initializers run before the base constructor, so this mask is already set when
    /// AntiHackBase assigns p_value = default(T).
    /// </summary>
    int dynamicXor = new System.Random().Next();

    public override int p_value {
        get {
            if (m_strValue == null) {
                Debug.LogWarning("returned 0,1");
                return 0;
            }

            string[] parsedValues = m_strValue.Split(new string[] { UNIQUE_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
            if (parsedValues.Length != 2) {
                Debug.LogWarning("returned 0,31");
                return 0;
            }
            // A part that isn't a valid int makes int.Parse throw here instead of falling back to
            // 0.
            int ValA = int.Parse(parsedValues[0]);
            int ValB = int.Parse(parsedValues[1]);

            ValA = ValA ^ XOR_KEY;
            ValB = ValB ^ dynamicXor;

            if (ValA == ValB) {
                return ValA;
            } else {
                Debug.LogWarning("returned 0,2");
                return 0;
            }
        }

        set {
            int ValA = (value ^ XOR_KEY);
            int ValB = (value ^ dynamicXor);
            m_strValue = ValA.ToString() + UNIQUE_DELIMITER + ValB.ToString();
        }
    }

    public AntiHackInt() : base() {
    }

    public AntiHackInt(string key) : base(key) {
    }

    public override void SaveToPrefs() {
        SaveToDisc();
    }

    public override void LoadFromPrefs() {
        LoadFromDisc(int.Parse);
    }
}
