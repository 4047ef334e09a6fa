/*
 * Checks that the file this assembly was loaded from still matches its RSA strong-name signature,
 * and throws if it does not. An RSA provider is created once and stored in a static field, and
 * that field also stops the check from running again. The public key is read from an embedded
 * resource and decrypted in CBC mode with the two static byte arrays. The PE image is then hashed
 * following the PE/COFF and ECMA-335 layouts, leaving out the CheckSum, the Certificate Table
 * entry and the signature blob. Any failure in key loading or hashing counts as tampering.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace dg3ypDAonQcOidMs0w
{
    internal partial class WP6RZJql8gZrNhVA9v
    {
        /// <summary>
        /// Supplies the 32-byte key that goes with the 16-byte IV below when the CBC decryptor for
        /// the embedded key is created.
        /// </summary>
        private static readonly byte[] ResourceKeyPlaceholder = new byte[32];

        private static readonly byte[] ResourceIvPlaceholder = new byte[16];

        [MethodImpl(MethodImplOptions.NoInlining)]
        [RJDcsuMfOxrTCYImPe(typeof(RJDcsuMfOxrTCYImPe.iGR41459RDH4FvPdNk<object>[]))]
        internal static void VerifyIntegrity()
        {
            // The field gets its RSA provider before any verification starts, so a second call
            // returns here.
            if (onZkkIlVOi != null)
            {
                return;
            }

            fOC4nCkvjvWykAmhYN();
            DpaRJ3gPOeY0g2dgFq(true);
            onZkkIlVOi = new RSACryptoServiceProvider();

            string location = (string)vO15u8P9NSYuFlXtMs(jnIG37cVvbyymnEAEL(typeof(WP6RZJql8gZrNhVA9v).TypeHandle).Assembly);
            // A null location, or a zero result from the helper for it, ends the method without
            // verifying and without throwing.
            if (location == null)
            {
                return;
            }
            if (RZHYHUAAoHywd9uwBm(location) == 0)
            {
                return;
            }

            HashAlgorithm hash = null;
            string hashOid = null;
            // An exception while setting up the hash or the OID, or a false result for the
            // location, returns quietly rather than reporting tampering.
            try
            {
                hash = (HashAlgorithm)mXkwAYN4LnxMZm8Tmo();
                hashOid = (string)NXRCKjJUHqBWkfmx9y("SHA1");
                if (!HPLfVLMbKhuBtoCl3m(location))
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            bool tampered = false;
            try
            {
                // Any exception while the key is read, decrypted or loaded sets the tampered flag.
                VtNVUKGulysZw81C3E resourceReader = new VtNVUKGulysZw81C3E((Stream)L8BTgbyw5kjf92QP2w(x4Dk2IHVmX, "Dhvmqdaj3q70AwbHc0.HJJkymRdXARFmwQLTM"));
                pK9sQV2S6eDu28cJap(W5rlYhpctswpQj1DdX(resourceReader), 0L);
                byte[] encryptedKey = (byte[])lU4NeaOcA235Cx4Woi(resourceReader, (int)PWFdlRsaUY0dYDKqwi(W5rlYhpctswpQj1DdX(resourceReader)));

                SymmetricAlgorithm cipher = (SymmetricAlgorithm)bClCEWRkZXBNxVhXGM();
                pq3nOCFuECx24ULv5k(cipher, CipherMode.CBC);
                ICryptoTransform decryptor = (ICryptoTransform)STgLlHdUnWA363Dy92(cipher, ResourceKeyPlaceholder, ResourceIvPlaceholder);

                Stream plainStream = (Stream)pU9v7dKdxaX4Z8Y71D();
                // In Write mode the CryptoStream decrypts what is written to it and passes the
                // plaintext on to plainStream, which is then loaded into the RSA provider.
                CryptoStream cryptoStream = new CryptoStream(plainStream, decryptor, CryptoStreamMode.Write);
                aUNbGlQBa5ZQrj68wY(cryptoStream, encryptedKey, 0, encryptedKey.Length);
                Q8wgJ8L5VfsbYDl8Qh(cryptoStream);
                o5gwc6Ik8ksVtF9JOa(onZkkIlVOi, D2MIOpqjTSvQc2HHAM(PN4mEMfmLixWCy4NBE(), nPbmr5Xk5JFCIFsbg4(plainStream)));
                gFVBkv0JIKBLnOAbi3(plainStream);
                gFVBkv0JIKBLnOAbi3(cryptoStream);
                pWHMv8HmSinnycmTIL(resourceReader);
            }
            catch
            {
                tampered = true;
            }

            if (!tampered)
            {
                try
                {
                    FileStream file = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);
                    BinaryReader reader = new BinaryReader((Stream)file);
                    byte[] buffer = new byte[65536];

                    // Offsets assume the PE signature sits at 128, so the COFF header starts at
                    // 132 and the optional header at 152. Its first two bytes are the magic
                    // number, where 523 (0x20B) marks PE32+.
                    ppVBaIUCNtZjj7MxF2(hash, file, 152u, buffer);
                    bool isPe32 = !(RL7YCb8HV27DgNHOPR(reader) == 523);
                    int optionalHeaderSize = isPe32 ? 96 : 112;

                    pK9sQV2S6eDu28cJap(file, 152L);
                    vKp6OQb8Pe89fsBLuH(file, buffer, 0, optionalHeaderSize);
                    // Bytes 64–67 of the optional header are the PE CheckSum. They are zeroed
                    // because the checksum can change after signing.
                    buffer[64] = 0;
                    buffer[65] = 0;
                    buffer[66] = 0;
                    buffer[67] = 0;
                    N4VQWhhuZgnZubJ405(hash, buffer, 0, optionalHeaderSize);

                    vKp6OQb8Pe89fsBLuH(file, buffer, 0, 128);
                    // Bytes 32–39 of the data directory are entry 4, the Certificate Table, so an
                    // added Authenticode signature does not alter the hash.
                    buffer[32] = 0;
                    buffer[33] = 0;
                    buffer[34] = 0;
                    buffer[35] = 0;
                    buffer[36] = 0;
                    buffer[37] = 0;
                    buffer[38] = 0;
                    buffer[39] = 0;
                    N4VQWhhuZgnZubJ405(hash, buffer, 0, 128);

                    long sectionTable = AsYAVkrxaGcYsCQZMU(file);
                    // NumberOfSections is at 134, which is COFF header offset 2. Each section
                    // header is 40 bytes.
                    pK9sQV2S6eDu28cJap(file, 134L);
                    int sectionCount = RL7YCb8HV27DgNHOPR(reader);
                    pK9sQV2S6eDu28cJap(file, sectionTable);
                    ppVBaIUCNtZjj7MxF2(hash, file, (uint)(sectionCount * 40), buffer);
                    long afterSectionTable = AsYAVkrxaGcYsCQZMU(file);

                    // Entry 14 of the data directory (the CLI header) is at 152+96+112=360 for
                    // PE32 and at 152+112+112=376 for PE32+. The CLI header's field at +32 gives
                    // the strong-name signature RVA and size.
                    pK9sQV2S6eDu28cJap(file, isPe32 ? 360L : 376L);
                    uint cliHeaderRva = UaScy9jtSLCgrdbWGV(reader);
                    uint cliHeaderOffset = tBQo4e6R8TK2n6ujqP(cliHeaderRva, sectionCount, sectionTable, reader);
                    pK9sQV2S6eDu28cJap(file, cliHeaderOffset + 32u);
                    uint signatureRva = UaScy9jtSLCgrdbWGV(reader);
                    uint signatureSize = UaScy9jtSLCgrdbWGV(reader);
                    long signatureStart = tBQo4e6R8TK2n6ujqP(signatureRva, sectionCount, sectionTable, reader);
                    long signatureEnd = signatureStart + signatureSize;

                    pK9sQV2S6eDu28cJap(file, afterSectionTable);
                    for (int section = 0; section < sectionCount; section++)
                    {
                        // Within a section header, SizeOfRawData is at +16 and PointerToRawData at
                        // +20.
                        pK9sQV2S6eDu28cJap(file, sectionTable + section * 40 + 16L);
                        uint remaining = UaScy9jtSLCgrdbWGV(reader);
                        uint rawDataPointer = UaScy9jtSLCgrdbWGV(reader);
                        pK9sQV2S6eDu28cJap(file, rawDataPointer);

                        // Hashes the section's raw bytes but skips [signatureStart, signatureEnd).
                        // Example: raw data at 0x200 with size 0x1000 and a signature at
                        // 0x400–0x480. First 0x200 bytes are hashed, leaving 0xE00. Then 0x80
                        // bytes are skipped, leaving 0xD80. Position 0x480 is then at the end of
                        // the signature, so the last 0xD80 bytes are hashed.
                        while (remaining > 0u)
                        {
                            long position = AsYAVkrxaGcYsCQZMU(file);
                            if (position >= signatureEnd)
                            {
                                ppVBaIUCNtZjj7MxF2(hash, file, remaining, buffer);
                                break;
                            }

                            if (signatureStart > position)
                            {
                                uint chunk = (uint)MHQoB5DA33LD0od6xx(signatureStart - position, remaining);
                                ppVBaIUCNtZjj7MxF2(hash, file, chunk, buffer);
                                remaining -= chunk;
                            }
                            else
                            {
                                uint skip = (uint)(signatureEnd - position);
                                // If the signature runs past the end of the section, nothing more
                                // of that section is hashed.
                                if (skip >= remaining)
                                {
                                    break;
                                }
                                remaining -= skip;
                                pK9sQV2S6eDu28cJap(file, AsYAVkrxaGcYsCQZMU(file) + skip);
                            }
                        }
                    }

                    // An empty final block closes the hash so that its value can be passed to the
                    // signature check.
                    Y5TRxi3QeZcglcTMKv(hash, new byte[0], 0, 0);
                    pK9sQV2S6eDu28cJap(file, signatureStart);
                    byte[] signature = (byte[])juSUd24dl6lhkhRl7c(reader, (int)signatureSize);
                    z2ZScnYWia4xtsLa7J(signature);
                    // The image counts as tampered when RSA verification of the hash against the
                    // stored signature, under the SHA1 OID, fails.
                    tampered = !OpFN3FEgDSB8uWjvgS(onZkkIlVOi, oNxZk31oRurRTiaLQa(hash), hashOid, signature);
                }
                catch
                {
                    tampered = true;
                }
            }

            if (tampered)
            {
                // The message is the assembly's name followed by " is tampered.".
                throw new Exception((string)HrtlyZ9LvxVigpLmcr(pvsNF1VUg72hXxjbUI(GKbfOknYYW7pEloAWb(jnIG37cVvbyymnEAEL(typeof(WP6RZJql8gZrNhVA9v).TypeHandle).Assembly)), " is tampered."));
            }
        }
    }
}
