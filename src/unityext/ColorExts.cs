/*
 * Converts Unity colors to and from #RRGGBBAA hex strings, and returns copies with a changed
 * alpha.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace unityext{
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public static class ColorExts{
		public static string toHEX(this Color color){
			int r = Mathf.RoundToInt(color.r * 255);
			int g= Mathf.RoundToInt(color.g * 255);
			int b = Mathf.RoundToInt(color.b * 255);
			int a = Mathf.RoundToInt(color.a * 255);

			// Always writes four two-digit pairs with alpha last; opaque red gives #FF0000FF.
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}",r, g, b, a);
		}
			
		public static Color fromHEX(this Color color, string hex){
			// The leading # is optional. Missing pairs default to 0 for r, g and b and to 255 for
			// alpha, so #FF8000 gives r 1, g 128/255, b 0 and a 1.
			hex = hex.Substring(0, 1)=="#" ? hex.Substring(1):hex;
			int len = hex.Length;
			byte br = len >= 2 ? Byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber): (byte)0;
			byte bg = len >= 4 ? Byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber) : (byte)0;
			byte bb = len >= 6 ? Byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber) : (byte)0;
			byte ba = len < 8 ? (byte)255 : Byte.Parse(hex.Substring(6,2), NumberStyles.HexNumber);

			color.r = br / 255.0f;
			color.g = bg / 255.0f;
			color.b = bb / 255.0f;
			color.a = ba / 255.0f;

			return color;
		}

		public static Color setOpacity(this Color color, float opacity){
			// Color is a struct, so the caller's value is unchanged and the returned copy must be
			// used; the same holds for fromHEX.
			color.a = opacity;

			return color;
		}
		
		public static Color ColorFromHEX(string hex){
			return fromHEX(Color.white, hex);
		}
	}
}
