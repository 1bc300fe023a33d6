using System;
using System.Text;

/// <summary>
/// Tiny Encryption Algorithm (64-bit blocks, 128-bit key, 32 rounds, delta 0x9E3779B9) used by
/// ACValue and ACValue2 to keep counters out of plain sight in memory and in the save JSON.
/// Encrypt takes the UTF-8 bytes of the text, pads them to whole 8-byte blocks (PKCS#7 style:
/// every pad byte holds the pad length, so a full block is added when the length is already a
/// multiple of 8), enciphers each block on its own and returns Base64, which is safe inside JSON.
/// Decrypt reverses this exactly: Decrypt(Encrypt(s)) == s for any string.
/// It keeps no Unity state, so it is usable from static initialisers (Config) and constructors.
/// </summary>
public static class TEA
{
    private const uint Delta = 0x9E3779B9;
    private const int Rounds = 32;
    private const int BlockSize = 8;

    /// <summary>
    /// The save format's own key. Values written with any other key do not decrypt.
    /// </summary>
    private static readonly uint[] key = { 0x12331CE5, 0xDA2E03F4, 0x484C8DF3, 0x170E352A };

    /// <summary>
    /// A null text is treated as empty.
    /// </summary>
    public static string Encrypt(string plainText)
    {
        byte[] data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
        int padLength = BlockSize - (data.Length % BlockSize);
        byte[] buffer = new byte[data.Length + padLength];
        Buffer.BlockCopy(data, 0, buffer, 0, data.Length);
        for (int i = data.Length; i < buffer.Length; i++)
        {
            buffer[i] = (byte)padLength;
        }

        for (int offset = 0; offset < buffer.Length; offset += BlockSize)
        {
            uint v0 = ReadUInt(buffer, offset);
            uint v1 = ReadUInt(buffer, offset + 4);
            EncipherBlock(ref v0, ref v1);
            WriteUInt(buffer, offset, v0);
            WriteUInt(buffer, offset + 4, v1);
        }
        return Convert.ToBase64String(buffer);
    }

    /// <summary>
    /// A null or empty text gives an empty string. Text that is not Base64 of whole blocks, or
    /// whose padding does not check out (a wrong key or tampered data), throws FormatException.
    /// </summary>
    public static string Decrypt(string cipherText)
    {
        if (string.IsNullOrEmpty(cipherText))
        {
            return string.Empty;
        }
        byte[] buffer = Convert.FromBase64String(cipherText);
        if (buffer.Length == 0 || buffer.Length % BlockSize != 0)
        {
            throw new FormatException("TEA: cipher text is not a whole number of blocks");
        }

        for (int offset = 0; offset < buffer.Length; offset += BlockSize)
        {
            uint v0 = ReadUInt(buffer, offset);
            uint v1 = ReadUInt(buffer, offset + 4);
            DecipherBlock(ref v0, ref v1);
            WriteUInt(buffer, offset, v0);
            WriteUInt(buffer, offset + 4, v1);
        }

        int padLength = buffer[buffer.Length - 1];
        if (padLength < 1 || padLength > BlockSize)
        {
            throw new FormatException("TEA: bad padding");
        }
        for (int i = buffer.Length - padLength; i < buffer.Length; i++)
        {
            if (buffer[i] != padLength)
            {
                throw new FormatException("TEA: bad padding");
            }
        }
        return Encoding.UTF8.GetString(buffer, 0, buffer.Length - padLength);
    }

    private static void EncipherBlock(ref uint v0, ref uint v1)
    {
        uint sum = 0;
        for (int i = 0; i < Rounds; i++)
        {
            sum += Delta;
            v0 += ((v1 << 4) + key[0]) ^ (v1 + sum) ^ ((v1 >> 5) + key[1]);
            v1 += ((v0 << 4) + key[2]) ^ (v0 + sum) ^ ((v0 >> 5) + key[3]);
        }
    }

    private static void DecipherBlock(ref uint v0, ref uint v1)
    {
        uint sum = unchecked(Delta * Rounds);
        for (int i = 0; i < Rounds; i++)
        {
            v1 -= ((v0 << 4) + key[2]) ^ (v0 + sum) ^ ((v0 >> 5) + key[3]);
            v0 -= ((v1 << 4) + key[0]) ^ (v1 + sum) ^ ((v1 >> 5) + key[1]);
            sum -= Delta;
        }
    }

    /// <summary>
    /// Blocks are read and written little-endian, independent of the machine.
    /// </summary>
    private static uint ReadUInt(byte[] buffer, int offset)
    {
        return (uint)buffer[offset]
            | ((uint)buffer[offset + 1] << 8)
            | ((uint)buffer[offset + 2] << 16)
            | ((uint)buffer[offset + 3] << 24);
    }

    private static void WriteUInt(byte[] buffer, int offset, uint value)
    {
        buffer[offset] = (byte)value;
        buffer[offset + 1] = (byte)(value >> 8);
        buffer[offset + 2] = (byte)(value >> 16);
        buffer[offset + 3] = (byte)(value >> 24);
    }
}
