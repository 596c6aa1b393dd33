// Stand-in for the app's Blowfish cipher class (global namespace; ECB, key given as hex).
// The cipher work is done by BouncyCastle's BlowfishEngine.
using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

public class Blowfish
{
    private const int BLOCK_SIZE = 8;

    private readonly byte[] m_Key;

    /// <summary>
    /// The key is the hex of the key bytes (ServerConstants.ENCRYPTION_SERVER_KEY_HEX).
    /// </summary>
    public Blowfish(string hexKey)
    {
        m_Key = Convert.FromHexString(hexKey);
    }

    /// <summary>
    /// Encrypts the bytes, zero-padded to a whole number of 8-byte blocks.
    /// </summary>
    public byte[] Encrypt_ECB(byte[] plainText)
    {
        return Crypt_ECB(plainText, true);
    }

    /// <summary>
    /// Decrypts the bytes and drops the trailing zero padding (the callers decrypt text).
    /// </summary>
    public byte[] Decrypt_ECB(byte[] cipherText)
    {
        byte[] plain = Crypt_ECB(cipherText, false);
        int length = plain.Length;
        while (length > 0 && plain[length - 1] == 0)
        {
            length--;
        }
        Array.Resize(ref plain, length);
        return plain;
    }

    /// <summary>
    /// Decrypts hex cipher text (as the server sends the UID) and returns the UTF-8 text.
    /// </summary>
    public string Decrypt_ECB(string hexCipherText)
    {
        return Encoding.UTF8.GetString(Decrypt_ECB(Convert.FromHexString(hexCipherText)));
    }

    private byte[] Crypt_ECB(byte[] input, bool encrypt)
    {
        int paddedLength = (input.Length + BLOCK_SIZE - 1) / BLOCK_SIZE * BLOCK_SIZE;
        byte[] buffer = new byte[paddedLength];
        Buffer.BlockCopy(input, 0, buffer, 0, input.Length);

        BlowfishEngine engine = new BlowfishEngine();
        engine.Init(encrypt, new KeyParameter(m_Key));
        for (int offset = 0; offset < paddedLength; offset += BLOCK_SIZE)
        {
            engine.ProcessBlock(buffer, offset, buffer, offset);
        }
        return buffer;
    }
}
