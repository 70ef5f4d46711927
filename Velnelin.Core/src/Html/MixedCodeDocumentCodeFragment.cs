/*
 * Lazily takes the fragment text after the document's code start token, stopping short of the end
 * token, trims it, and rewrites a leading "=" as the document's response-write token; the setter
 * replaces the result.
 */
using System;

namespace Velnelin.Core.Html
{
	public class MixedCodeDocumentCodeFragment : MixedCodeDocumentFragment
	{
		internal string _code;			

		internal MixedCodeDocumentCodeFragment (MixedCodeDocument doc) : base (doc, MixedCodeDocumentFragmentType.Code)
		{
		}

		public string Code 
		{
			get		
			{ 				
				if (_code == null)
				{										
					_code = FragmentText.Substring (_doc.TokenCodeStart.Length, FragmentText.Length - _doc.TokenCodeEnd.Length - _doc.TokenCodeStart.Length - 1).Trim ();
	
					if (_code.StartsWith ("="))
						_code = _doc.TokenResponseWrite + _code.Substring (1, _code.Length - 1);
				}

				return _code; 
			}
			set { _code = value; }
		}
	}
}
