using Midavex.Internal;
using Midavex.SDK.Internal;
using System.Collections.Generic;

namespace Midavex.SDK
{
    public sealed class KGGoogleGamesAchievements
    {
        private static KGResult _Reveal(string id)
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://GoogleGamesAchievements.reveal",
                    ()=>  { return new Dictionary<string, object> { {
                        "id", 
                        id} 
                    }; }).Acquire();
            }
        }

        /// <summary>
        /// 비공개 업적 공개
        /// </summary>
        public static void Reveal(string id)
        {
            Async.RunAsync<KGResult>(() => { return _Reveal(id); }, (KGResult _) => { });
        }

        private static KGResult _Unlock(string id)
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://GoogleGamesAchievements.unlock",
                    ()=>  { return new Dictionary<string, object> { {
                        "id", 
                        id} 
                    }; }).Acquire();
            }
        }

        /// <summary>
        /// 업적 잠금 해제
        /// </summary>
        public static void Unlock(string id)
        {
            Async.RunAsync<KGResult>(() => { return _Unlock(id); }, (KGResult _) => { });
        }

        private static KGResult _Increment(string id, int numSteps)
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://GoogleGamesAchievements.increment",
                    ()=>  { return new Dictionary<string, object> { { "id", id}, {
                        "numSteps", 
                        numSteps} 
                    }; }).Acquire();
            }
        }

        /// <summary>
        /// 증분형 업적 진행도 증가
        /// </summary>
        public static void Increment(string id, int numSteps)
        {
            Async.RunAsync<KGResult>(() => { return _Increment(id, numSteps); }, (KGResult _) => { });
        }

        private static KGResult _SetSteps(string id, int numSteps)
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://GoogleGamesAchievements.setSteps",
                    ()=>  { return new Dictionary<string, object> { { "id", id}, {
                        "numSteps", 
                        numSteps} 
                    }; }).Acquire();
            }
        }

        /// <summary>
        /// 진행도 형 업적 진행도 설정
        /// </summary>
        public static void SetSteps(string id, int numSteps)
        {
            Async.RunAsync<KGResult>(() => { return _SetSteps(id, numSteps); }, (KGResult _) => { });
        }

        private static KGResult _ShowAchievementView()
        {
            using (new Logger())
            {
                return InterfaceBroker.Request(
                    "Zinny://GoogleGamesAchievements.showAchievementView",
                    ()=>  { return new Dictionary<string, object> {}; }).Acquire();
            }
        }

        /// <summary>
        /// 구글 게임즈 업적 UI 표시
        /// </summary>
        public static void ShowAchievementView()
        {
            Async.RunAsync<KGResult>(() => { return _ShowAchievementView(); }, (KGResult _) => { });
        }
    }
}
