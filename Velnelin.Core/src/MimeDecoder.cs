/*
 * Decodes a raw MIME entity into an IMessage, filling in its plain text body, HTML body and
 * attachments with the IPWorks Mime and S/MIME components. Decode walks every part. Nested
 * multipart parts, and the content of signed parts once the signature is verified, are decoded by
 * recursive calls into the same message, so the first plain text and HTML bodies found anywhere
 * win. GetEncoding turns a part's content-type attributes into a charset for decoding body bytes.
 */
using System;

using System.IO;
using nsoftware.IPWorks;
using nsoftware.IPWorksSMIME;

namespace Velnelin.Core
{
	/// <summary>
	/// Description of MimeDecoder.
	/// </summary>
	public class MimeDecoder
	{
		public static void Decode(IMessage message, string EntityHeaders, string Entity)
		{
			// create mime instance
			nsoftware.IPWorks.Mime mime = new nsoftware.IPWorks.Mime();

			// set message headers
			mime.MessageHeaders = EntityHeaders;
			mime.Message = Entity;
			try{
			// decode headers
			mime.DecodeFromString();
			}
			catch(Exception ex){
				// A decode failure is logged and the message is left as it was.
				BugTracker.Logger.ErrorFormat("Exception caught: {0}",ex.ToString());
				return;
			}
			// loop over every part of MIME message
			for (int i = 0; i <= mime.PartCount - 1; i++)
			{
				#region signed book
									{
										// multipart/signed
										if (mime.PartContentType[i].ToLower().StartsWith("multipart/signed"))
										{
											// verify signature
											Smime smime = new Smime();
											smime.Reset();
			
											smime.Message = mime.PartDecodedString[i];
											smime.MessageHeaders = mime.PartHeaders[i];
			
											// When a signed part is not recognised as signed and
											// its text starts with an X-MimeOLE header, everything
											// before the first blank line is treated as headers
											// and the rest as the signed body, which is then
											// checked again.
											if (!smime.MessageSigned)
											{
												// workaround
												if (mime.PartDecodedString[i].StartsWith("X-MimeOLE:"))
												{
													StringReader reader = new StringReader(mime.PartDecodedString[i]);
													System.Text.StringBuilder headers = new System.Text.StringBuilder();
			
													string line;
													// At the first blank line ReadToEnd consumes the
													// remainder, so the loop ends there.
													while ((line = reader.ReadLine()) != null)
													{
														if (String.IsNullOrEmpty(line))
														{
															smime.Reset();
															smime.MessageHeaders = headers.ToString();
															smime.Message = reader.ReadToEnd();
			
															if (smime.MessageSigned)
															{
																// Verification or decode failures here are logged
																// and the loop goes on.
																try
																{		
																	smime.VerifySignature();
																			
																	Decode(message, smime.MessageHeaders, smime.Message);
																}
																catch (Exception ex)
																{
																	BugTracker.Logger.ErrorFormat("Exception caught: {0}",ex.ToString());
																}
															}
														}
														else
															headers.AppendLine(line);
													}
												}
											}
											else
											{
												// Verification and the recursive decode share one
												// try; any failure skips the rest of this part,
												// including its body and attachment checks.
												try
												{
													smime.VerifySignature();
																		 
													Decode(message, smime.MessageHeaders, smime.Message);
												}
												catch {continue;}
											}
										}
										else if (mime.PartContentType[i].ToLower().StartsWith("multipart"))
											Decode(message, mime.PartHeaders[i], mime.PartDecodedString[i]);
			
										// parse mime part
										if (message.Contents.GetContentByType("text/plain") == null && mime.PartFilename[i] == "" && mime.PartContentType[i].ToString() == "text/plain")
										{
											// Only a part with no filename and a content type
											// exactly "text/plain" (case-sensitive) is taken, and
											// only while the message has no plain text yet.
											string partBody;
											if (GetEncoding(mime.PartContentTypeAttr[i])== null )
												partBody = mime.PartDecodedString[i];
											else {
												try{
													// The decoded bytes are read with the declared
													// charset; any failure falls back to the raw string.
													partBody = GetEncoding(mime.PartContentTypeAttr[i]).GetString(mime.PartDecodedStringB[i]);
												}
												catch{
													partBody = mime.PartDecodedString[i];
												}
											}
											message.Contents.Add(MessageContent.CreatePlainText(partBody));
											
										}
			
										// The same rules apply here: the first unnamed "text/html"
										// part becomes the HTML body.
										if (message.Contents.GetContentByType("text/html") == null && mime.PartFilename[i] == "" && mime.PartContentType[i].ToString() == "text/html")
										{
											string html;
											if (GetEncoding(mime.PartContentTypeAttr[i])== null )
												html = mime.PartDecodedString[i];
											else {
												try{
													html = GetEncoding(mime.PartContentTypeAttr[i]).GetString(mime.PartDecodedStringB[i]);
												}
												catch{
													html = mime.PartDecodedString[i];
												}
											}
											message.Contents.Add(MessageContent.CreateHtml(html));
											
											
										}
										// Parts marked attachment or inline become attachments of
										// their decoded bytes, named by filename or else by part
										// name; a part with neither is skipped.
										string disposition = mime.PartContentDisposition[i].ToLower();
			
										if (disposition == "attachment" || disposition == "inline")
										{
											string filename = mime.PartFilename[i].Trim();
			
											if (filename.Length == 0)
											{
												filename = mime.PartName[i].Trim();
			
												if (filename.Length == 0)
													continue;
											}
											
											MessageAttachment attachment = new MessageAttachment(
												mime.PartContentType[i], filename, mime.PartDecodedStringB[i]);
			
											message.Attachments.Add(attachment);
										}
									}
#endregion
			}
		}
		
		/// <summary>
		/// Finds the charset parameter. For 'text/plain; charset="utf-8"' the ';' split gives '
		/// charset="utf-8"', and the '=' split gives charset and "utf-8". One leading and one
		/// trailing quote are then stripped before the lookup.
		/// </summary>
		private static System.Text.Encoding GetEncoding(string p)
		{
			if (String.IsNullOrEmpty(p))
				return null;
			
			string[] args1;
			string[] args = p.Split(new string[] {";"}, StringSplitOptions.RemoveEmptyEntries);
#region find charset
			// find charset information
			if (args == null)
				return null;
			
			foreach (string x in args)
			{
				// Parameters whose value is empty or contains '=' do not split into exactly two
				// pieces and are passed over.
				args1 = x.Split(new string[] {"="}, StringSplitOptions.RemoveEmptyEntries);
					
				// check param
				if (args1 != null && args1.Length == 2 && 0 == string.Compare(args1[0].Trim(),"charset",true))
				{
					// convert charset to encoding
					try
					{
						System.Text.StringBuilder charset = new System.Text.StringBuilder(args1[1].Trim());
						
						if (charset.Length >=1)
						{
							if (charset[0] =='\"' || charset[0] == '\'')
								charset.Remove(0,1);
						}
						
						if (charset.Length >= 1)
						{
							if (charset[charset.Length - 1] =='\"' || charset[charset.Length - 1] =='\'')
								charset.Remove(charset.Length - 1,1);
						}
						
						return System.Text.Encoding.GetEncoding(charset.ToString());
					}
					catch
					{
						// An unknown charset name makes Encoding.GetEncoding throw; returning null
						// makes the caller use the component's decoded string.
						return null;
					}
				}
			}
#endregion
			return null;
		}
	}
}
