using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

/// <summary>
/// The helpers for the screens: keeping an input above the keyboard, loading pictures and the
/// names of equipment slots.
/// </summary>
public static partial class Helper
{
	static readonly Dictionary<string, Texture2D> WebTextures = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Waits until the keyboard has kept one height for ten frames, then scrolls the list so that
	/// the target sits offset units above the keyboard.
	/// </summary>
	public static IEnumerator KeyboardShowCoroutine(ListBox list, Transform target, int offset = 0)
	{
		int keyboardHeight = 0;
		int checks = 10;
		while (checks > 0)
		{
			yield return null;
			int height = KeyboardWrapper.Instance != null ? KeyboardWrapper.Instance.KeyboardHeight : 0;
			if (height != keyboardHeight || height == 0)
			{
				keyboardHeight = height;
				checks = 10;
			}
			else
			{
				checks--;
			}
		}
		if (target == null)
			yield break;
		float scale = PanelManager.Instance.Scale;
		float keyboardTop = (keyboardHeight - Screen.height / 2f) / scale + offset;
		float targetY = PanelManager.Instance.PanelsRoot.InverseTransformPoint(target.position).y;
		int difference = (int)(keyboardTop - targetY);
		if (difference > 0)
			list.ScrollToPosition(Mathf.Clamp(list.ScrollAbsolutePosition + difference, 0, list.MaxScrollAbsolutePosition));
	}

	#region Textures

	public static void LoadUserAvatar(this IUser user, EZData.Property<Texture2D> property)
	{
		LoadUserAvatar(user != null ? user.Photo : null, property);
	}

	/// <summary>
	/// An avatar is either a web address (a social network photo) or the resource path of one of
	/// the game's pictures ("GUI/Avatars/avatar_N").
	/// </summary>
	public static void LoadUserAvatar(string avatar, EZData.Property<Texture2D> property)
	{
		if (string.IsNullOrEmpty(avatar))
		{
			property.SetValue(null);
			return;
		}
		if (avatar.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || avatar.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			LoadWebTexture(avatar, property, null, null, true);
		else
			property.SetValue(Resources.Load<Texture2D>(avatar));
	}

	/// <summary>
	/// Downloads the texture and puts it into property, then calls callback with it (null when the
	/// download failed). Nothing is set once the owner control is gone. With cache the texture is
	/// kept for the next request of the same address.
	/// </summary>
	public static void LoadWebTexture(string url, EZData.Property<Texture2D> property, Action<Texture2D> callback, DynamicControl owner, bool cache = false)
	{
		CoreBase.Instance.StartCoroutine(LoadWebTextureRoutine(url, property, callback, owner, cache));
	}

	static IEnumerator LoadWebTextureRoutine(string url, EZData.Property<Texture2D> property, Action<Texture2D> callback, DynamicControl owner, bool cache)
	{
		Texture2D texture;
		if (!cache || !WebTextures.TryGetValue(url, out texture))
		{
			using (var www = new WWW(url))
			{
				yield return www;
				texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
			}
			if (cache && texture != null)
				WebTextures[url] = texture;
		}
		if (owner != null && !owner.IsCreated)
			yield break;
		if (property != null && texture != null)
			property.SetValue(texture);
		if (callback != null)
			callback(texture);
	}

	#endregion

	public static string GetLocalizedProtectionType(int slotId)
	{
		return LanguageHelper.GetCategoryName((ProtectionType)slotId);
	}
}
