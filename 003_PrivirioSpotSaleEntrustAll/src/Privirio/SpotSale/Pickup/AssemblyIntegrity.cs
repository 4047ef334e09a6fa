/*
 * Checks at run time that the assembly's own file still matches the strong-name signature stored
 * in it. It decrypts an RSA key from an embedded resource, hashes the PE image in strong-name
 * order while leaving out the checksum, certificate directory and signature bytes, then verifies
 * the stored signature. A missing or empty location, or a failure preparing the hash, ends the
 * check silently; a failure loading the key or reading the file throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Privirio.SpotSale.Pickup
{
	internal partial class AssemblyIntegrity
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Protection(typeof(ProtectionAttribute.Entry<object>[]))]
		internal static void Verify()
		{
			if (signatureKey != null)
			{
				return;
			}

			InitializeRuntime();
			SetInitialized(true);
			// Setting the key before any early return makes later calls stop at the guard above,
			// even when this call ends early.
			signatureKey = new RSACryptoServiceProvider();

			Assembly assembly = typeof(AssemblyIntegrity).Assembly;
			string location = (string)GetAssemblyLocation(assembly);
			if (location == null)
			{
				return;
			}
			if (GetLength(location) == 0)
			{
				return;
			}

			HashAlgorithm hash = null;
			string hashOid = null;
			try
			{
				hash = (HashAlgorithm)CreateHashAlgorithm();
				hashOid = (string)MapNameToOid("SHA1");
				if (!FileExists(location))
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
				EmbeddedReader resourceReader = new EmbeddedReader((Stream)GetResourceStream(ownAssembly, "TA7LaRQZv4DIrEevpf.LnqWgHXRo605tLxoUs"));
				SetPosition(GetBaseStream(resourceReader), 0L);
				// The whole resource stream is read, so its length sets how many encrypted bytes
				// are decrypted.
				byte[] encryptedKey = (byte[])ReadBytes(resourceReader, (int)GetLength(GetBaseStream(resourceReader)));

				byte[] key = new byte[32]; // key placeholder
				byte[] iv = new byte[16]; // IV placeholder

				SymmetricAlgorithm algorithm = (SymmetricAlgorithm)CreateSymmetricAlgorithm();
				SetCipherMode(algorithm, CipherMode.CBC);
				ICryptoTransform decryptor = (ICryptoTransform)CreateDecryptor(algorithm, key, iv);
				Stream plainStream = (Stream)CreateMemoryStream();
				CryptoStream cryptoStream = new CryptoStream(plainStream, decryptor, CryptoStreamMode.Write);
				WriteBytes(cryptoStream, encryptedKey, 0, encryptedKey.Length);
				FlushFinalBlock(cryptoStream);
				ImportKey(signatureKey, GetString(GetEncoding(), ToArray(plainStream)));
				CloseStream(plainStream);
				CloseStream(cryptoStream);
				CloseReader(resourceReader);
			}
			catch
			{
				// A failure reading or decrypting the key counts as tampering, so the file is not
				// hashed and the exception below is thrown.
				tampered = true;
			}

			if (!tampered)
			{
				try
				{
					FileStream file = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);
					BinaryReader reader = new BinaryReader((Stream)file);
					byte[] buffer = new byte[65536];

					// The first 152 bytes reach the end of the COFF header when the PE header sits
					// at offset 0x80, so the next UInt16 is the optional header magic, where 523
					// (0x20B) marks PE32+.
					HashRegion(hash, file, 152u, buffer);
					bool isPe32 = !(ReadUInt16(reader) == 523);
					// 96 or 112 bytes is the optional header's size before its data directories.
					int optionalHeaderSize = isPe32 ? 96 : 112;

					SetPosition(file, 152L);
					ReadInto(file, buffer, 0, optionalHeaderSize);
					// Bytes 64 to 67 are the optional header's CheckSum field, zeroed so the
					// checksum does not change the hash.
					buffer[64] = 0;
					buffer[65] = 0;
					buffer[66] = 0;
					buffer[67] = 0;
					TransformBlock(hash, buffer, 0, optionalHeaderSize);

					ReadInto(file, buffer, 0, 128);
					// These 128 bytes are the 16 data directories; bytes 32 to 39 are entry 4, the
					// certificate table.
					buffer[32] = 0;
					buffer[33] = 0;
					buffer[34] = 0;
					buffer[35] = 0;
					buffer[36] = 0;
					buffer[37] = 0;
					buffer[38] = 0;
					buffer[39] = 0;
					TransformBlock(hash, buffer, 0, 128);

					long sectionTableOffset = GetPosition(file);
					// Offset 134 holds NumberOfSections, and each section header is 40 bytes.
					SetPosition(file, 134L);
					int sectionCount = ReadUInt16(reader);
					SetPosition(file, sectionTableOffset);
					HashRegion(hash, file, (uint)(sectionCount * 40), buffer);
					long afterSectionTable = GetPosition(file);

					// 360 and 376 locate the CLI header directory entry for PE32 and PE32+.
					SetPosition(file, isPe32 ? 360L : 376L);
					uint cliHeaderRva = ReadUInt32(reader);
					uint cliHeaderOffset = RvaToOffset(cliHeaderRva, sectionCount, sectionTableOffset, reader);
					// Offset 32 in the CLI header is the strong-name signature directory.
					SetPosition(file, cliHeaderOffset + 32u);
					uint signatureRva = ReadUInt32(reader);
					uint signatureSize = ReadUInt32(reader);
					long signatureOffset = RvaToOffset(signatureRva, sectionCount, sectionTableOffset, reader);
					long signatureEnd = signatureOffset + signatureSize;

					SetPosition(file, afterSectionTable);
					for (int section = 0; section < sectionCount; section++)
					{
						// Offset 16 in a section header is SizeOfRawData, followed by
						// PointerToRawData.
						SetPosition(file, sectionTableOffset + section * 40 + 16L);
						uint rawSize = ReadUInt32(reader);
						uint rawPointer = ReadUInt32(reader);
						SetPosition(file, rawPointer);

						// Each pass hashes up to the signature, skips it, or hashes the rest; raw
						// data at 0x200 of size 0x400 with a 0x80-byte signature at 0x300 hashes
						// 0x100, skips 0x80, then hashes 0x280.
						while (rawSize > 0u)
						{
							long position = GetPosition(file);
							if (signatureOffset > position)
							{
								uint count = (uint)Min(signatureOffset - position, rawSize);
								HashRegion(hash, file, count, buffer);
								rawSize -= count;
							}
							else if (position < signatureEnd)
							{
								uint skip = (uint)(signatureEnd - position);
								if (skip >= rawSize)
								{
									break;
								}
								rawSize -= skip;
								SetPosition(file, GetPosition(file) + skip);
							}
							else
							{
								HashRegion(hash, file, rawSize, buffer);
								break;
							}
						}
					}

					TransformFinalBlock(hash, new byte[0], 0, 0);
					SetPosition(file, signatureOffset);
					byte[] signature = (byte[])ReadBinaryBytes(reader, (int)signatureSize);
					// Strong-name signatures are stored little-endian, while
					// RSACryptoServiceProvider expects big-endian.
					ReverseBytes(signature);
					tampered = !VerifyHash(signatureKey, GetHash(hash), hashOid, signature);
				}
				catch
				{
					tampered = true;
				}
			}

			if (tampered)
			{
				throw new Exception((string)ConcatStrings(GetSimpleName(GetAssemblyName(assembly)), " is tampered."));
			}
		}
	}
}
