/*
 * Declares the callback delegate types that SDK calls hand their outcome to; every delegate
 * returns nothing and takes a KGResult first, followed by any data the call produced.
 */
using System;
using System.Collections.Generic;

namespace Midavex.SDK
{
    public delegate void KGResultCallback(KGResult result);

    /// <summary>
    /// totalCount is a separate argument from obnenixProfiles, so nothing in the signature ties it
    /// to the list's Count.
    /// </summary>
    public delegate void KGResultCallbackWithObnenixProfiles(KGResult result, int totalCount, List<KGObnenixProfile> obnenixProfiles);

    public delegate void KGResultCallbackWithPermissionGranted(KGResult result, bool granted);

    public delegate void KGResultWithDeepLinkUrlCallback(KGResult result, string deepLinkUrl);

    public delegate void KGResultWithFriendRankingDataCallback(KGResult result, List<KGFriendRankingInfo> friendRankingInfos);

    public delegate void KGResultWithIsAuthorized(KGResult result, bool isAuthorized);

    public delegate void KGResultWithMessageCountCallback(KGResult result, int messageCount);

    /// <summary>
    /// KGResultWithMessagesCallback Delegate header file.
    /// </summary>
    public delegate void KGResultWithMessagesCallback(KGResult result, List<KGMessage> messages, long nextPageKey, int maxCount, int totalCount);

    /// <summary>
    /// Carries a single KGRankingInfo instead of a list, alongside totalPlayerCount.
    /// </summary>
    public delegate void KGResultWithMyRankingDataCallback(KGResult result, KGRankingInfo rankingInfo, int totalPlayerCount);

    public delegate void KGResultWithPlayersCallback(KGResult result, List<KGPlayer> players);

    public delegate void KGResultWithRankingDataCallback(KGResult result, List<KGRankingInfo> rankingInfos, int totalPlayerCount);
}
