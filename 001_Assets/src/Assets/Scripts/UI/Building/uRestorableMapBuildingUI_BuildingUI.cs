/*
 * Holds the serialized widget references that the building controller drives: the progress
 * texture, count label, builder widgets, build effect, status icon and reward icon. On destroy, it
 * drops the progress texture reference.
 */
using System;
using UnityEngine;

public class uRestorableMapBuildingUI : MonoBehaviour
{
    [Serializable]
    public class UISetting
    {
        public UITexture buildProgressImg_;
        public UILabel resourceCountLabel_;
        public UIWidget[] builderObjList_;
        public GameObject buildEffect_;
        public uRestoreStateIcon restoreStateIcon_;
        public GameObject noCompleteUIRoot_;
        public GameObject getRewardIcon_;
    }
    public UISetting uiSetting_;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
        uiSetting_.buildProgressImg_.mainTexture = null;
    }
}
