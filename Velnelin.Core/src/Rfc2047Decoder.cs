using System;
using System.Collections.Generic;
using System.Text;

namespace Velnelin.Core {
	/// <summary>
	/// Helper class for parsing mail headers according the rules of RFC 2047.
	/// </summary>
  public sealed class Rfc2047Decoder {
    /// <summary>
    /// Decodes the specified input string according the rules of RFC2047.
    /// </summary>
    /// <param name="text">The text to be decoded.</param>
    /// <returns>The decoded text, or the input text if decoding fails.</returns>
    public static string Parse(string text) {
      // Any failure anywhere in decoding falls back to returning the input unchanged.
      try {
        int i, len;
        StringBuilder result = new StringBuilder();
        bool has_token;
        string charset;
        string encoding;
        string token, token1, token2;
        // The length of the result just after the last decoded word while only whitespace has
        // followed it, else -1: whitespace between two encoded words is dropped.
        int wordEnd = -1;
        len = text.Length;
        /* parse all characters and convert them if they are encoded */
        for (i = 0; i < len; i++) {
          // Start of an encoded word, "=?charset?encoding?text?=". Text outside encoded words is
          // copied character by character.
          if (text[i] == '=' && i < len - 1 && text[i + 1] == '?') { // encoded char
            int k = i + 2;
            int start = result.Length;
            /* extract the character set */
            has_token = false;
            token = ExtractToken(text, len, ref k, ref has_token);
            if (has_token) {
              // Steps past the '?' that ends the charset.
              k++;
              /* extract the encoding method */
              has_token = false;
              token1 = ExtractToken(text, len, ref k, ref has_token);
              if (has_token) {
                k++;
                /* extract the encoded sequence */
                has_token = false;
                token2 = ExtractToken(text, len, ref k, ref has_token);
                // The closing "?=" is required; without it the word is copied through raw.
                if (has_token
                    && k < len - 1
                    && text[k + 1] == '=') {
                  //we have the complete encoded sequence
                  k++;
                  charset = token;
                  encoding = token1;
                  try {
                    System.Text.Encoding enc =
                      System.Text.Encoding.GetEncoding(charset);
                    // Q encoding: "=XX" is one hex byte, "_" a space and any other character is its
                    // ASCII byte. Example: "caf=E9_au_lait" with ISO-8859-1 gives "café au lait".
                    if (string.Compare(encoding, "q", true) == 0) {
                      List<byte> x = new List<byte>();
                      for (int z = 0; z < token2.Length; z++) {
                        char c = token2[z];
                        // An "=" among the last two characters is kept as a literal byte, not read
                        // as hex.
                        if (c == '=' && z < token2.Length - 2) {
                          x.Add(Convert.ToByte(
                            token2.Substring(z + 1, 2), 16));
                          z += 2;
                        }
                        else {
                          x.Add(
                            System.Text.Encoding.ASCII.GetBytes(
                            new char[] { c == '_' ? ' ' : c })[0]);
                        }
                      }
                      // Bytes are collected first and decoded together so multibyte characters
                      // split across several "=XX" escapes decode correctly.
                      result.Append(enc.GetString(x.ToArray()));
                    }
                    else if (string.Compare(encoding, "b", true) == 0) {
                      // B encoding: base64 decoded with the IP*Works Netcode component, then the
                      // bytes are decoded in the named charset.
                      nsoftware.IPWorks.Netcode nc =
                        new nsoftware.IPWorks.Netcode();
                      nc.EncodedData = token2;
                      nc.Format = nsoftware.IPWorks.NetcodeFormats.fmBase64;
                      nc.DecodeToString();
                      result.Append(enc.GetString(nc.DecodedDataB));
                    }
                    else {
                      // An unknown encoding, an unknown charset or bad data marks the word as
                      // undecoded, and it is copied raw.
                      has_token = false;
                    }
                  }
                  catch {
                    has_token = false;
                  }
                }
                else {
                  has_token = false;
                }
              }
            }
            if (!has_token) {
              // Copies the original text from "=?" up to where scanning stopped.
              result.Append(text.Substring(i, k - i));
              wordEnd = -1;
            }
            else {
              if (wordEnd >= 0) {
                result.Remove(wordEnd, start - wordEnd);
              }
              wordEnd = result.Length;
            }
            // Continues just past the consumed region; the loop's i++ moves to the next character.
            i = k;
          }
          else {
            result.Append(text[i]);
            if (!Char.IsWhiteSpace(text[i])) {
              wordEnd = -1;
            }
          }
        }
        return result.ToString();
      }
      catch {
        return text;
      }
    }

    /// <summary>
    /// Reads up to the next '?' and leaves j on that '?'. has_token is false when the text ends
    /// first.
    /// </summary>
    private static string ExtractToken(string text, int len,
      ref int j, ref bool has_token) {
      StringBuilder result = new StringBuilder();
      has_token = false;
      while (j < len) {
        if (text[j] == '?') {
          has_token = true;
          break;
        }
        result.Append(text[j]);
        j++;
      }
      return result.ToString();
    }
  }
}
