// Stand-in for LibMcr.TwofishManaged (a Twofish SymmetricAlgorithm; the CBC mode the app uses).
// The cipher work is done by BouncyCastle's TwofishEngine; its direction flag is the SDK's own
// src/LibMcr/TwofishManagedTransformMode.cs, built here with it.
using System;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace LibMcr
{
    public sealed class TwofishManaged : SymmetricAlgorithm
    {
        public TwofishManaged()
        {
            LegalBlockSizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
            LegalKeySizesValue = new KeySizes[] { new KeySizes(128, 256, 64) };
            BlockSizeValue = 128;
            KeySizeValue = 256;
            ModeValue = CipherMode.CBC;
            PaddingValue = PaddingMode.None;
        }

        public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
        {
            return new TwofishManagedTransform(rgbKey, rgbIV, Mode, Padding, TwofishManagedTransformMode.Encrypt);
        }

        public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
        {
            return new TwofishManagedTransform(rgbKey, rgbIV, Mode, Padding, TwofishManagedTransformMode.Decrypt);
        }

        public override void GenerateKey()
        {
            KeyValue = RandomNumberGenerator.GetBytes(KeySizeValue / 8);
        }

        public override void GenerateIV()
        {
            IVValue = RandomNumberGenerator.GetBytes(BlockSizeValue / 8);
        }
    }

    /// <summary>
    /// CBC transform over whole 16-byte blocks; the final block is zero-padded when Padding is
    /// Zeros. Input and output may be the same buffer.
    /// </summary>
    internal sealed class TwofishManagedTransform : ICryptoTransform
    {
        private const int BLOCK_SIZE = 16;

        private readonly TwofishEngine m_Engine = new TwofishEngine();
        private readonly PaddingMode m_Padding;
        private readonly TwofishManagedTransformMode m_TransformMode;
        private readonly byte[] m_Chain = new byte[BLOCK_SIZE];

        public TwofishManagedTransform(byte[] key, byte[] iv, CipherMode cipherMode, PaddingMode padding, TwofishManagedTransformMode transformMode)
        {
            if (cipherMode != CipherMode.CBC)
            {
                throw new CryptographicException("Only CBC mode is supported.");
            }
            if (padding != PaddingMode.None && padding != PaddingMode.Zeros)
            {
                throw new CryptographicException("Only None and Zeros padding are supported.");
            }
            m_Engine.Init(transformMode == TwofishManagedTransformMode.Encrypt, new KeyParameter(key));
            Buffer.BlockCopy(iv, 0, m_Chain, 0, BLOCK_SIZE);
            m_Padding = padding;
            m_TransformMode = transformMode;
        }

        public int InputBlockSize { get { return BLOCK_SIZE; } }
        public int OutputBlockSize { get { return BLOCK_SIZE; } }
        public bool CanTransformMultipleBlocks { get { return true; } }
        public bool CanReuseTransform { get { return false; } }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            if (inputCount % BLOCK_SIZE != 0)
            {
                throw new ArgumentException("The input must be a whole number of 16-byte blocks.", nameof(inputCount));
            }

            byte[] block = new byte[BLOCK_SIZE];
            for (int done = 0; done < inputCount; done += BLOCK_SIZE)
            {
                Buffer.BlockCopy(inputBuffer, inputOffset + done, block, 0, BLOCK_SIZE);
                if (m_TransformMode == TwofishManagedTransformMode.Encrypt)
                {
                    for (int i = 0; i < BLOCK_SIZE; i++)
                    {
                        block[i] ^= m_Chain[i];
                    }
                    m_Engine.ProcessBlock(block, 0, m_Chain, 0);
                    Buffer.BlockCopy(m_Chain, 0, outputBuffer, outputOffset + done, BLOCK_SIZE);
                }
                else
                {
                    byte[] plain = new byte[BLOCK_SIZE];
                    m_Engine.ProcessBlock(block, 0, plain, 0);
                    for (int i = 0; i < BLOCK_SIZE; i++)
                    {
                        plain[i] ^= m_Chain[i];
                    }
                    Buffer.BlockCopy(block, 0, m_Chain, 0, BLOCK_SIZE);
                    Buffer.BlockCopy(plain, 0, outputBuffer, outputOffset + done, BLOCK_SIZE);
                }
            }
            return inputCount;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            int length = inputCount;
            if (m_Padding == PaddingMode.Zeros && m_TransformMode == TwofishManagedTransformMode.Encrypt)
            {
                length = (inputCount + BLOCK_SIZE - 1) / BLOCK_SIZE * BLOCK_SIZE;
            }
            byte[] buffer = new byte[length];
            Buffer.BlockCopy(inputBuffer, inputOffset, buffer, 0, inputCount);
            TransformBlock(buffer, 0, length, buffer, 0);
            return buffer;
        }

        public void Dispose()
        {
        }
    }
}
