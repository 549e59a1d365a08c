/*
 * Keeps a value of type T and saves it to PlayerPrefs under a key. On save, the value's string
 * form is written twice, joined by a delimiter, and encrypted with SimpleAES. On load, the text is
 * decrypted and split, and the value is accepted only when both copies match; otherwise it falls
 * back to default(T) and logs an error. Subclasses supply the storage behind p_value and the
 * parser used on load. A key must be set through the keyed constructor before saving or loading,
 * or a NullReferenceException is thrown.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Text;

public abstract class AntiHackBase<T> {
    private const string DELIMITER = "|::AAA::|";
    private string m_key;

    public abstract T p_value { get; set; }

    protected void SaveToDisc() {
        if (m_key == null) {
            throw new NullReferenceException("Trying to Save prefs with non defined key");
        }
        SimpleAES AES = new SimpleAES();

        // The duplicate is the integrity check that LoadFromDisc compares against, so both halves
        // must come from the same ToString form.
        string strToSave = AES.Encrypt(p_value.ToString() + DELIMITER + p_value.ToString());
        PlayerPrefs.SetString(m_key, strToSave);
    }


    protected void LoadFromDisc(ParserDelegate ParserFunc) {
        if (m_key == null) {
            throw new NullReferenceException("Trying to load from prefs with non defined key");
        }

        SimpleAES AES = new SimpleAES();

        // The doubled delimiter acts as the fallback for a missing entry, so an absent key resets
        // the value to default(T) without trying to decrypt.
        string strToLoad = PlayerPrefs.GetString(m_key, DELIMITER + DELIMITER);

        if(strToLoad.Equals(DELIMITER+DELIMITER)) {
            p_value = default(T);
            return;
        }

        string strToParse = AES.Decrypt(strToLoad);

        // Decrypt returns null when both ciphers fail; that becomes an empty array and so lands in
        // the mismatch branch.
        string[] theResultArray = strToParse == null ? new string[0] : strToParse.Split(new string[] { DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
        if (theResultArray.Length < 2 || !theResultArray[0].Equals(theResultArray[1])) { //i.e. error
            p_value = default(T);
            if (theResultArray.Length < 2) {
                Debug.LogError("CHEATER ");
            } else {
                Debug.LogError("CHEATER " + theResultArray[0] + "::" + theResultArray[1]);
            }
        } else {
            p_value = ParserFunc(theResultArray[0]);
        }
    }

    public abstract void SaveToPrefs();
    public abstract void LoadFromPrefs();
    public delegate T ParserDelegate(string val);

    public AntiHackBase() {
        p_value = default(T);
    }

    public AntiHackBase(string key) : this() {
        m_key=key;
    }

}
