/*
 * Encrypts and decrypts strings through UTF-8 and Base64. Encryption always uses RC2 in CBC mode
 * with the first five bytes of the game manager's AESKey and an 8-byte IV, and adds a text prefix
 * unless serverEnc is set. Decryption picks its first cipher from that prefix. Prefixed input
 * tries RC2 first and then AES, which here is Rijndael with the full key and a 16-byte IV.
 * Unprefixed input tries AES first and then RC2. If both attempts fail, decryption returns null
 * instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SimpleAES {
    private const string NEW_ENCRYPTION_PREFIX = "CRIMSON";
    private const int USA_KEY_LENGTH = 5;

    private bool serverEnc;

    private byte[] key;
    private byte[] vector;

    //USA
    private byte[] vectorUsa;
    private byte[] keyUsa;

    private ICryptoTransform encryptor;
    private ICryptoTransform decryptor;

    private UTF8Encoding encoder;

    //AES
    private RijndaelManaged rm;

    //RC2
    private RC2CryptoServiceProvider rc2crypto;


    public SimpleAES() {
        this.key = Singleton<GameManager>.Instance.AESKey;
        // AESKey must hold at least USA_KEY_LENGTH bytes, or this copy loop throws.
        this.keyUsa = new byte[USA_KEY_LENGTH];
        for (int i=0; i<USA_KEY_LENGTH; i++)
            this.keyUsa[i]=Singleton<GameManager>.Instance.AESKey[i];

        this.vector = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        this.vectorUsa = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        rm = new RijndaelManaged();
        rc2crypto = new RC2CryptoServiceProvider();
        rc2crypto.Mode = CipherMode.CBC;
        encoder = new UTF8Encoding();
    }

    /// <summary>
    /// The parameterless constructor leaves serverEnc false and both providers on their default
    /// padding.
    /// </summary>
    public SimpleAES(PaddingMode paddingMode, bool serverEnc) : this() {
        rc2crypto.Padding = paddingMode;
        rm.Padding = paddingMode;
        this.serverEnc = serverEnc;
    }

    public string Encrypt(string unencrypted) {
        string enc = Convert.ToBase64String(Encrypt(encoder.GetBytes(unencrypted))) ;
        // Output marked serverEnc has no prefix, so Decrypt on it takes the AES-first path.
        if (!serverEnc) {
            enc = NEW_ENCRYPTION_PREFIX + enc;
        }
        return enc;
    }

    public string Decrypt(string encrypted) {
        string decrypted = null;
        if (encrypted.StartsWith(NEW_ENCRYPTION_PREFIX)) {
            // The prefix is not part of the Base64 payload, so it has to be removed before
            // FromBase64String.
            encrypted = encrypted.Remove(0, NEW_ENCRYPTION_PREFIX.Length);
            try {
                decrypted = encoder.GetString(DecryptRC2(Convert.FromBase64String(encrypted)));
            } catch (Exception e) {
                Debug.LogWarning("Decryption error in RC2 " + e.Message + " trying AES");
                try {
                    decrypted = encoder.GetString(DecryptAES(Convert.FromBase64String(encrypted)));
                } catch (Exception e2) {
                    decrypted = null;
                    Debug.LogWarning("Decryption error in AES after RC2 " + e2.Message);
                }
            }
        } else {
            try {
                decrypted = encoder.GetString(DecryptAES(Convert.FromBase64String(encrypted)));
            } catch (Exception e) {
                Debug.LogWarning("Decryption Error in AES " + e.Message + " trying RC2");
                try {
                    decrypted = encoder.GetString(DecryptRC2(Convert.FromBase64String(encrypted)));
                } catch (Exception e2) {
                    decrypted = null;
                    Debug.LogWarning("Decryption Error in RC2 afetr AES " + e2.Message);
                }
            }
        }

        return decrypted;
    }

    public byte[] Encrypt(byte[] buffer) {
        // A new transform is created on every call because a used ICryptoTransform cannot be
        // relied on for another message.
        encryptor = rc2crypto.CreateEncryptor(keyUsa, vectorUsa);
        byte[] enc = null;
        try {
            enc = Transform(buffer, encryptor);
        } catch (Exception e) {
            Debug.LogWarning("Encryptor Fatal Error !!!! : " + e.Message);
        }

        return enc;
    }

    private byte[] DecryptRC2(byte[] buffer) {
        byte[] dec = null;
        decryptor = rc2crypto.CreateDecryptor(keyUsa, vectorUsa);
        dec = Transform(buffer, decryptor);

        return dec;
    }

    private byte[] DecryptAES(byte[] buffer) {
        decryptor = rm.CreateDecryptor(key, vector);
        return Transform(buffer, decryptor);
    }

    /// <summary>
    /// FlushFinalBlock writes the padded final block. Disposing the CryptoStream also closes the
    /// MemoryStream, but ToArray still returns the bytes of a closed MemoryStream.
    /// </summary>
    protected byte[] Transform(byte[] buffer, ICryptoTransform transform) {
        MemoryStream stream = new MemoryStream();
        using (CryptoStream cs = new CryptoStream(stream, transform, CryptoStreamMode.Write)) {
            cs.Write(buffer, 0, buffer.Length);
            cs.FlushFinalBlock();
        }
        return stream.ToArray();
    }

}
