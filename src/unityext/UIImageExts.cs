/*
 * Adds sprite and gray helpers to UI Images. Each one attaches its helper component, UIImageGray
 * or UIImageAsync, on first use and then delegates to it, so repeated calls reuse one component
 * per image.
 */
using UnityEngine;
using UnityEngine.UI;
using uiext;
using asset;
using utility;

namespace unityext
{
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public static class UIImageExts{
		/// <summary>
		/// Instead of clearing the reference, this loads the single-color sprite through
		/// AssetManager on every call.
		/// </summary>
		public static void clearSprite(this Image image){
			// 设置一个单色sprite
			image.sprite = Singleton<AssetManager>.getInstance ().loadSprite ("Textures/SingleColor");
		}

		public static bool gray(this Image image){
			// Reading the state adds UIImageGray when it is missing, just as setGray does.
			UIImageGray uiGray = image.GetComponent<UIImageGray> ();
			if (uiGray == null) {
				uiGray = image.gameObject.AddComponent<UIImageGray> ();
			}

			return uiGray.gray;
		}

		public static void setGray(this Image image, bool gray){
			UIImageGray uiGray = image.GetComponent<UIImageGray> ();
			if (uiGray == null) {
				uiGray = image.gameObject.AddComponent<UIImageGray> ();
			}

			uiGray.gray = gray;
		}

		/**
		 * 异步加载 image
		 */
		public static void setSpriteAsync(this Image image, Sprite placeholder, string spritePath, string atlasPath){

			UIImageAsync uiImageAsync = image.GetComponent<UIImageAsync> ();
			if (uiImageAsync == null) {
				uiImageAsync = image.gameObject.AddComponent<UIImageAsync> ();
			}

			// Which sprite ends up shown is decided by UIImageAsync; this method only passes it
			// the placeholder and the paths.
			uiImageAsync.setSpriteAsync (placeholder, spritePath, atlasPath);
		}

		public static void setSpriteAsyncFromURL(this Image image, Sprite placeholder, string url){
			UIImageAsync uiImageAsync = image.GetComponent<UIImageAsync> ();
			if (uiImageAsync == null) {
				uiImageAsync = image.gameObject.AddComponent<UIImageAsync> ();
			}

			uiImageAsync.setSpriteAsyncFromURL (placeholder, url);
		}

	}
}
