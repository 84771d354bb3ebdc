/*
 * Sets a Text to localized content from GameTextManager, then formats in the arguments, first
 * translating those whose placeholder carries an l or L flag.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using utility;

namespace unityext
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public static class UITextExts
	{
		public static void setlt (this Text text, string s, params object[] pArray)
		{
			GameTextManager gameTextMgr = Singleton<GameTextManager>.getInstance();

			s = gameTextMgr.get(s);

			int pLen = pArray.Length;
			if (pLen > 0) {
				MatchCollection matches = Regex.Matches(s, @"\{\d+:[lL]\}");
				foreach (Match match in matches) {
					string placeholder = match.Value;
					// For {12:l}, the part between the brace and the colon is 12. That argument is
					// replaced inside pArray, so an array the caller passed in is changed too.
					int idx = int.Parse (placeholder.Substring (1, placeholder.Length - 4));
					if (idx >= 0 && idx < pLen) {
						pArray[idx] = gameTextMgr.get (pArray [idx].ToString ());
					}
				}

				// string.Format ignores the l format for string arguments, so the translated text
				// is inserted as it is.
				s = string.Format (s, pArray);
			}
			text.text = s;
		}
	}
}
