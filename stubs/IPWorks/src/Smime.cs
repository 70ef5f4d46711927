// Stand-in for the nsoftware IP*Works S/MIME Smime component: checks and unwraps signed MIME entities with MimeKit.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MimeKit;
using MimeKit.Cryptography;
using nsoftware.IPWorks;

namespace nsoftware.IPWorksSMIME
{
	public enum SmimeCertStoreTypes
	{
		cstUser = 0
	}

	public class Smime : Component
	{
		string message_ = "";
		string messageHeaders_ = "";

		public Smime()
		{
		}

		public Smime(IContainer container) : this()
		{
			if (container != null)
				container.Add(this);
		}

		public string About { get; set; }
		public string CertStore { get; set; }
		public byte[] CertStoreB { get; set; }
		public SmimeCertStoreTypes CertStoreType { get; set; }
		public string EncryptingAlgorithm { get; set; }
		public string SigningAlgorithm { get; set; }
		public ISynchronizeInvoke InvokeThrough { get; set; }

		public string Message
		{
			get { return message_; }
			set { message_ = value ?? ""; }
		}

		public byte[] MessageB
		{
			get { return RawText.ToBytes(message_); }
			set { message_ = RawText.FromBytes(value); }
		}

		public string MessageHeaders
		{
			get { return messageHeaders_; }
			set { messageHeaders_ = value ?? ""; }
		}

		public void Reset()
		{
			message_ = "";
			messageHeaders_ = "";
		}

		/// <summary>True when MessageHeaders name a signed entity (multipart/signed or signed-data PKCS#7).</summary>
		public bool MessageSigned
		{
			get
			{
				string value = RawText.FindHeader(RawText.ParseHeaders(messageHeaders_), "Content-Type");
				ContentType type;
				if (value.Length == 0 || !ContentType.TryParse(value, out type))
					return false;
				if (type.IsMimeType("multipart", "signed"))
					return true;
				if (type.IsMimeType("application", "pkcs7-mime") || type.IsMimeType("application", "x-pkcs7-mime"))
					return string.Equals(type.Parameters["smime-type"], "signed-data", StringComparison.OrdinalIgnoreCase);
				return false;
			}
		}

		/// <summary>
		/// Checks the signature over the content (the certificate chain is not required to be
		/// trusted, as no certificate store is kept) and replaces MessageHeaders/Message with the
		/// signed content. Throws when the entity is not signed or the signature does not match.
		/// </summary>
		public void VerifySignature()
		{
			MimeEntity entity;
			try
			{
				entity = Mime.Load(messageHeaders_, message_);
			}
			catch (Exception ex)
			{
				throw new IPWorksSMIMESmimeException(1, "Cannot parse signed entity: " + ex.Message, ex);
			}

			MimeEntity content;
			DigitalSignatureCollection signatures;
			try
			{
				using (TemporarySecureMimeContext context = new TemporarySecureMimeContext())
				{
					MultipartSigned signed = entity as MultipartSigned;
					ApplicationPkcs7Mime pkcs7 = entity as ApplicationPkcs7Mime;
					if (signed != null && signed.Count > 0)
					{
						signatures = signed.Verify(context);
						content = signed[0];
					}
					else if (pkcs7 != null && pkcs7.SecureMimeType == SecureMimeType.SignedData)
					{
						signatures = pkcs7.Verify(context, out content);
					}
					else
					{
						throw new IPWorksSMIMESmimeException(2, "The message is not signed", null);
					}

					if (signatures.Count == 0)
						throw new IPWorksSMIMESmimeException(3, "The message carries no signature", null);
					foreach (IDigitalSignature signature in signatures)
					{
						if (!signature.Verify(true))
							throw new IPWorksSMIMESmimeException(4, "The signature does not match the content", null);
					}
				}
			}
			catch (IPWorksSMIMESmimeException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new IPWorksSMIMESmimeException(4, "Signature verification failed: " + ex.Message, ex);
			}

			messageHeaders_ = Mime.RawHeaders(content);
			message_ = Mime.RawBody(content);
		}
	}
}
