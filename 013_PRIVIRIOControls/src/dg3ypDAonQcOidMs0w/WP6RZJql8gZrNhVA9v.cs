/*
 * Checks once per process that this assembly's own file matches a signature stored inside it, and
 * throws if the check fails. onZkkIlVOi holds the RSA provider and also serves as the run-once
 * guard. A key blob is read from an embedded resource, decrypted through a CBC CryptoStream and
 * loaded into that provider. Header bytes, the section table and the section data are then hashed,
 * leaving out the stored signature range, and the stored signature is checked against that hash. A
 * failure in either stage sets one flag, and that flag triggers the exception.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace dg3ypDAonQcOidMs0w
{
	internal partial class WP6RZJql8gZrNhVA9v
	{
		[MethodImpl(MethodImplOptions.NoInlining), RJDcsuMfOxrTCYImPe(typeof(RJDcsuMfOxrTCYImPe.iGR41459RDH4FvPdNk<object>[]))]
		internal static void iXLoKRSpAw()
		{
			if (onZkkIlVOi != null)
			{
				return;
			}
			UsrdstZE3eKAiJymmE();
			DF6G9Rmq2lcv1HnecL(true);
			// The provider is set before any further check, so the early returns below still mark
			// the check as done, and later calls return at once.
			onZkkIlVOi=new RSACryptoServiceProvider();
			string text=(string)FZwIoWPdho3ZlF1Nkk(Ks3HAIEgpydHELgP7E(typeof(WP6RZJql8gZrNhVA9v).TypeHandle).Assembly);
			if (text==null)
			{
				return;
			}
			// A null or zero-length location ends the check silently.
			if (eW0xtMfImpp16qUSWS(text)==0)
			{
				return;
			}
			HashAlgorithm hashAlgorithm=null;
			string oID=null;
			try
			{
				hashAlgorithm=(HashAlgorithm)iKwq5cDsiZ5lhZNniw();
				oID=(string)i4NEHdXwZgSCdyNCHH("SHA1");
				if (!iS6IfXUt0t1aBkrE0p(text))
				{
					return;
				}
			}
			catch
			{
				return;
			}
			// Shared failure flag for both try blocks; true at the end means the exception is
			// thrown.
			bool flag=false;
			try
			{
				VtNVUKGulysZw81C3E resourceReader=new VtNVUKGulysZw81C3E((Stream)tWgIatSKlQjewunP0o(x4Dk2IHVmX, "Wq5cF2NhD5FUaag8DC.8exe6tkrRgx0xZwhC8"));
				ppApoA86oJetGNd5RF(OpFcbWp2iBpnVyHnFu(resourceReader), 0L);
				byte[] encryptedKey=(byte[])Kh4YgoHo85ML5BTbnu(resourceReader, (int)FG0OQEFDyJFWsTLPSg(OpFcbWp2iBpnVyHnFu(resourceReader)));
				byte[] array4=new byte[32];
				byte[] array6=new byte[16];
				SymmetricAlgorithm symmetricAlgorithm=(SymmetricAlgorithm)rUUuUuR03a00G2OmEe();
				qUaxLY9usWpDIgpV08(symmetricAlgorithm, CipherMode.CBC);
				ICryptoTransform cryptoTransform=(ICryptoTransform)GdUfvpWSiWv04FmsHF(symmetricAlgorithm, array4, array6);
				Stream stream=(Stream)CX96neOUHOERt0qmx4();
				CryptoStream cryptoStream=new CryptoStream(stream, cryptoTransform, CryptoStreamMode.Write);
				LM2wbUb2UrRrmyX6Ql(cryptoStream, encryptedKey, 0, encryptedKey.Length);
				oVw6pPKvlCb3vs6tYp(cryptoStream);
				P28vCWiMaii8RMqUvL(onZkkIlVOi, U03Y6V7nIi9rJ7QabB(iSQlvq5bauI8S6msl8(), yXoJTLG1rJHuxxDq7d(stream)));
				YjRR2DhQx4kpwjavBP(stream);
				YjRR2DhQx4kpwjavBP(cryptoStream);
				X1fUx5Bw8LfOXGn88t(resourceReader);
			}
			catch
			{
				flag=true;
			}
			if (!flag)
			{
				try
				{
					FileStream fileStream=new FileStream(text, FileMode.Open, FileAccess.Read, FileShare.Read);
					BinaryReader binaryReader=new BinaryReader((Stream)fileStream);
					byte[] array3=new byte[65536];
					// The first 152 bytes of the file are fed to the hash, with array3 reused as
					// the 64 KB buffer.
					U9aBqwquDsAa8ZtEG2(hashAlgorithm, fileStream, 152u, array3);
					bool isPe32=!(rVWWK6NY5IrS1dXbEG(binaryReader)==523);
					// A value of 523 selects a 112-byte header; any other value selects 96.
					int headerLength=isPe32 ? 96 : 112;
					ppApoA86oJetGNd5RF(fileStream, 152L);
					mXJNeAJSlLfKWl9qxw(fileStream, array3, 0, headerLength);
					// Bytes 64–67 are zeroed in the copy so their file contents do not affect the
					// hash.
					for (int index=64; index<68; index++)
					{
						array3[index]=0;
					}
					STpjXkvADB0J3pm6BV(hashAlgorithm, array3, 0, headerLength);
					mXJNeAJSlLfKWl9qxw(fileStream, array3, 0, 128);
					// Bytes 32–39 of this 128-byte block are zeroed in the copy before hashing.
					for (int index=32; index<40; index++)
					{
						array3[index]=0;
					}
					STpjXkvADB0J3pm6BV(hashAlgorithm, array3, 0, 128);
					// The position after the 128-byte block is taken as the section table start;
					// each entry is 40 bytes.
					long sectionTableOffset=ssEwxcrb9UBvBMi9HH(fileStream);
					ppApoA86oJetGNd5RF(fileStream, 134L);
					int sectionCount=rVWWK6NY5IrS1dXbEG(binaryReader);
					ppApoA86oJetGNd5RF(fileStream, sectionTableOffset);
					U9aBqwquDsAa8ZtEG2(hashAlgorithm, fileStream, (uint)(sectionCount*40), array3);
					long sectionTableEnd=ssEwxcrb9UBvBMi9HH(fileStream);
					if (isPe32)
					{
						ppApoA86oJetGNd5RF(fileStream, 360L);
					}
					else
					{
						ppApoA86oJetGNd5RF(fileStream, 376L);
					}
					uint cliHeaderRva=UKPTkqcQprxa0KjgoY(binaryReader);
					// The RVA is converted to a file offset with the help of the section table.
					uint cliHeaderOffset=NRCkbDnxfXoDEQlPV1(cliHeaderRva, sectionCount, sectionTableOffset, binaryReader);
					ppApoA86oJetGNd5RF(fileStream, cliHeaderOffset+32u);
					uint signatureRva=UKPTkqcQprxa0KjgoY(binaryReader);
					uint signatureSize=UKPTkqcQprxa0KjgoY(binaryReader);
					long signatureStart=NRCkbDnxfXoDEQlPV1(signatureRva, sectionCount, sectionTableOffset, binaryReader);
					long signatureEnd=signatureStart+signatureSize;
					ppApoA86oJetGNd5RF(fileStream, sectionTableEnd);
					for (int section=0; section<sectionCount; section++)
					{
						// Offset 16 of each entry holds the two values read next: the byte count
						// and the raw data offset.
						ppApoA86oJetGNd5RF(fileStream, sectionTableOffset+section*40+16L);
						uint remaining=UKPTkqcQprxa0KjgoY(binaryReader);
						uint rawDataOffset=UKPTkqcQprxa0KjgoY(binaryReader);
						ppApoA86oJetGNd5RF(fileStream, rawDataOffset);
						while (remaining>0u)
						{
							long position=ssEwxcrb9UBvBMi9HH(fileStream);
							if (signatureStart<=position && position<signatureEnd)
							{
								// Skips the signature bytes. For example, at position 0x440 with
								// the signature at 0x400–0x480, skipped is 0x40, and remaining
								// 0x100 drops to 0xC0.
								uint skipped=(uint)(signatureEnd-position);
								if (skipped>=remaining)
								{
									// The signature reaches past this section's data, so nothing
									// more of it is hashed.
									break;
								}
								remaining-=skipped;
								ppApoA86oJetGNd5RF(fileStream, ssEwxcrb9UBvBMi9HH(fileStream)+skipped);
							}
							else if (position<signatureEnd)
							{
								uint count=(uint)YDhigU4nsjFVEahAm9(signatureStart-position, remaining);
								U9aBqwquDsAa8ZtEG2(hashAlgorithm, fileStream, count, array3);
								remaining-=count;
							}
							else
							{
								U9aBqwquDsAa8ZtEG2(hashAlgorithm, fileStream, remaining, array3);
								break;
							}
						}
					}
					MYdnUK3u6PEHJ7saO2(hashAlgorithm, new byte[0], 0, 0);
					ppApoA86oJetGNd5RF(fileStream, signatureStart);
					byte[] array2=(byte[])GJ0fpNQaWB8CImFovP(binaryReader, (int)signatureSize);
					rmUuNmLr1aJOfMCqPe(array2);
					// Verification returns false on a mismatch, and the flag is set in that case.
					flag=!oVTOHt01sKC4vxFWMo(onZkkIlVOi, stwSCB1BWWjL3W62u7(hashAlgorithm), oID, array2);
				}
				catch
				{
					flag=true;
				}
			}
			if (flag)
			{
				throw new Exception((string)fBuHhbox1GsdJRVU25(OOyJm1VItxyWxn2QiQ(dlN30KukfhlMoIrIWZ(Ks3HAIEgpydHELgP7E(typeof(WP6RZJql8gZrNhVA9v).TypeHandle).Assembly)), " is tampered."));
			}
		}
	}
}
