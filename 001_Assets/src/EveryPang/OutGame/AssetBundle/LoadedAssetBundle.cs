/*
 * Wraps a loaded AssetBundle with a reference count that starts at 1, and on construction
 * registers the bundle's asset names in AssetBundlePath. The keys "character" and "table" go to
 * their own tables, and any other key except "android" in any letter case goes to the general path
 * table.
 */
namespace EveryPang.OutGame
{
    using UnityEngine;
    using System;

    public class LoadedAssetBundle
    {
        public AssetBundle assetBundle;

        public int referencedCount { get; set; }

        public LoadedAssetBundle(string key, AssetBundle bundle)
        {
            assetBundle = bundle;
            referencedCount = 1;

            if (key == "character")
            {
                AssetBundlePath.AddCharacterPathTable(assetBundle.GetAllAssetNames());
            }
            else if (key == "table")
            {
                AssetBundlePath.AddTablePath(assetBundle.GetAllAssetNames());
            }
            else if (key.ToLower() != "android")
            {
                AssetBundlePath.AddPathTable(assetBundle.GetAllAssetNames());
            }
        }
    }
}
