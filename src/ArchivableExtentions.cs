/*
 * Saves and loads IArchivable objects as Rijndael-encrypted files under a fixed key. Save first
 * copies the current file into rolling backups if it was last written more than three minutes ago.
 * It then serializes through Archive into an in-memory CryptoStream and writes the IV followed by
 * the ciphertext to the file. Load reads that IV prefix back, decrypts with the same key and feeds
 * the plaintext to a reading Archive.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public static class ArchivableExtentions
{
    // placeholder, replace with the real 32-byte key
    private static readonly byte[] Key = new byte[]
    {
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
    };

    /// <summary>
    /// Number of numbered backup copies kept beside the save file.
    /// </summary>
    private const int _maxBackups = 3;
    private const double _backupInterval = 3.0; //minutes


    public static void Load(this IArchivable archivable, string path)
    {
        using (var aes = new RijndaelManaged())
        {
            // The whole file is read into memory; a missing file makes File.ReadAllBytes throw.
            var bytes = File.ReadAllBytes(path);

            using (var ms = new MemoryStream(bytes))
            {
                // aes.IV.Length is the block size in bytes, 16 with RijndaelManaged defaults,
                // matching the prefix Save writes.
                var IVBytes = new byte[aes.IV.Length];
                // Leaves the stream positioned after the IV so decryption starts at the
                // ciphertext.
                ms.Read(IVBytes, 0, IVBytes.Length);
                aes.IV = IVBytes;
                aes.Key = Key;

                using (var decryptor = aes.CreateDecryptor())
                {
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var reader = new BinaryReader(cs))
                        {
                            var arc = new Archive(reader);
                            arc.Add(archivable);
                        }
                    }
                }
            }
        }
    }

    public static void Save(this IArchivable archivable, string path, int version)
    {
        // if the file exists, back it up periodically
        if (File.Exists(path))
        {
            // Compares against the file's own last write time, so saving more often than every
            // three minutes never refreshes the backups.
            var timeSinceLastWrite = DateTime.UtcNow - File.GetLastWriteTimeUtc(path);
            if (timeSinceLastWrite.TotalMinutes > _backupInterval)
            {
                CreateBackup(path);
            }
        }

        using (var aes = new RijndaelManaged())
        {
            // No IV is set, so the randomly generated one is used and then stored at the head of
            // the file.
            aes.Key = Key;

            using (var encryptor = aes.CreateEncryptor())
            {
                using (var ms = new MemoryStream())
                {
                    // The IV is written in the clear before the CryptoStream wraps the memory
                    // stream, so Load can read it first.
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        using (var writer = new BinaryWriter(cs))
                        {
                            var arc = new Archive(writer, version);
                            arc.Add(archivable);

                            // Pads and emits the last block; without it the end of the data stays
                            // in the transform and the file comes out truncated.
                            cs.FlushFinalBlock();
                            ms.Flush();
                            // The file is only created after the whole payload is encrypted in
                            // memory, so an exception during serialization leaves the previous
                            // file as it was.
                            using (var fStream = File.Create(path))
                            {
                                ms.WriteTo(fStream);
                            }
                        }
                    }
                }
            }
            
        }
    }

    private static void CreateBackup(string path)
    {
        // Shifts copies from oldest to newest: with three backups, save.002 goes to save.003,
        // save.001 to save.002, then the save file to save.001, so each copy is moved on before
        // being overwritten.
        for (int i = _maxBackups; i > 0; --i)
        {
            var original = i == 1 ? path : Path.ChangeExtension(path, (i-1).ToString("000") );
            var backup = Path.ChangeExtension(path, i.ToString("000"));

            if (File.Exists(original))
            {
                File.Copy(original, backup, true);
            }
        }
    }
}
