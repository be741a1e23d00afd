// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms, .GameCenter): no Game
// Center or Google Play Games service here. The active platform is Game Center whose local user is not
// authenticated: Authenticate answers false, and achievements load as empty lists.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement { }
    public interface IAchievementDescription { }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadAchievements(Action<IAchievement[]> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public string userName { get { return string.Empty; } }
            public string id { get { return string.Empty; } }
            public Texture2D image { get { return null; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                callback?.Invoke(false);
            }
        }

        readonly ILocalUser mLocalUser = new LocalUser();

        public ILocalUser localUser { get { return mLocalUser; } }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(new IAchievement[0]);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback?.Invoke(new IAchievementDescription[0]);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.GameCenter.GameCenterPlatform();

        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void LoadAchievementDescriptions(Action<SocialPlatforms.IAchievementDescription[]> callback)
        {
            Active.LoadAchievementDescriptions(callback);
        }
    }
}
