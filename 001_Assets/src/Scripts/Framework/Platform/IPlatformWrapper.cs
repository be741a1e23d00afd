/*
 * Puts a login platform behind one interface. Init, login, user info, friend info, friend invites
 * and logout each take an optional callback that receives an IPlatformResult. Read-only properties
 * give the player's ID, name, portrait and portrait URL, locale, the last error message, and
 * whether the platform is initialized and logged in.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;
	using System;

	public interface IPlatformWrapper
	{
		PlatformWrapper.PlatformType PlatformType { get; }
		string PlayerID { get; }
		string PlayerName { get; }
		Texture PlayerProtrait { get; }
		string PlayerProtraitUrl { get; }
		string PlayerLocale { get; }
		string LastErrorMsg { get; }
		string PlatformName { get; }
		bool IsInitPlatform { get; }
		bool IsLoginPlatform { get; }

		void LoginPlatform(Action<IPlatformResult> callback = null);
		void InitPlatform(Action<IPlatformResult> callback = null);
		void UserInfo(Action<IPlatformResult> callback = null);
		void FriendInfo(Action<IPlatformResult> callback = null);
		void InvitFriendInfo(Action<IPlatformResult> callback = null);
  		void LogoutPlatform(Action<IPlatformResult> callbask = null);
	}
}
