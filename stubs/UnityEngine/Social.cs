// Stand-in for the Unity engine's Social API (sign-in and achievements service): the local user is never signed in; answers come on the next frame (the engine can't be had here).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		UserState state { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		string unachievedDescription { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
	}

	// The platform with no service behind it: sign-in and reports fail, lists are empty.
	public class Local : ISocialPlatform
	{
		readonly Impl.LocalUser pLocalUser = new Impl.LocalUser();

		public ILocalUser localUser { get { return pLocalUser; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Engine.Post(() => callback?.Invoke(false)); }
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Engine.Post(() => callback?.Invoke(new IAchievementDescription[0])); }
		public void LoadAchievements(Action<IAchievement[]> callback) { Engine.Post(() => callback?.Invoke(new IAchievement[0])); }
		public void ShowAchievementsUI() { }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		/// <summary>
		/// Sign-in always fails here, while Unity's own Local platform signs the user in.
		/// </summary>
		public void Authenticate(Action<bool> callback) { Engine.Post(() => callback?.Invoke(false)); }
		public IUserProfile[] friends { get { return new IUserProfile[0]; } }
		public bool authenticated { get { return false; } }
		public bool underage { get { return false; } }
		public string userName { get { return "Uninitialized"; } }
		public string id { get { return "0"; } }
		public UserState state { get { return UserState.Offline; } }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		public static void ResetAllAchievements(Action<bool> callback) { Engine.Post(() => callback?.Invoke(false)); }
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
	}
}

namespace UnityEngine.Scripting
{
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public class PreserveAttribute : Attribute { }
}

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
