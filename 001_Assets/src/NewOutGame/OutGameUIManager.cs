/*
 * Holds a per-type cache of uOutGameUIBase instances and a list of earlier UI types, with OpenUI
 * and a static escape entry point.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NewOutGame
{
    public class OutGameUIManager : MonoBehaviour
    {
        private Dictionary<OutGameUIType, uOutGameUIBase> _cachedUITable = new Dictionary<OutGameUIType, uOutGameUIBase>();
        private List<OutGameUIType> _prevUIStack = new List<OutGameUIType>();

        public uOutGameUIBase OpenUI(OutGameUIType uitype)
        {
            return null;
        }

        public static void OnEscapeOutGameUI()
        {
            
        }
    }
}
