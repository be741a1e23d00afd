/*
 * Compares the asset bundle manifest shipped in streaming assets with the manifest on the CDN,
 * then picks the next startup step from the result. A coroutine run on NetworkManager first loads
 * the local manifest and then the remote one. Each load runs in its own loop, and on any failure a
 * popup lets the user retry or quit the app. The two manifests are passed to AssetBundleManager,
 * which is asked to request all bundles. changeType is then set to the patch step or the load
 * step, depending on whether patching is under way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
    public class SequenceDataPatchCheck : SequenceBase
    {
        public override SequenceType type
        {
            get
            {
                return SequenceType.DATAPATCHCHECK;
            }
        }

        public override string Message { get { return "패치 확인중"; } }

		public override void SetSequence ()
		{
			base.SetSequence ();

            // The coroutine runs on NetworkManager's MonoBehaviour, so that instance must be
            // alive. The coroutine never sets IsEnd; it hands control on only through changeType.
            NetworkManager.Instance.StartCoroutine(CheckPath());
		}

        IEnumerator CheckPath()
        {
            // Init is called before either download, so the manager is set up by the time
            // InitManifest receives both manifests.
            AssetBundleManager.Init();

            // Both sources are found by the same bundle name: locally under streaming assets, and
            // remotely by appending the name to the CDN base URL.
            string localandroidurl = IOUtil.pathForStreamingAssetBundleFile(WWWUtil.GetAssetBundleName);
            string cdnandroidurl = WWWUtil.GetAssetBundleURL + WWWUtil.GetAssetBundleName;

            WWW www = null;

            AssetBundleManifest localmanifest = null;

            // Loops until a local manifest loads. Each failure shows a popup whose first action
            // retries and whose second action quits the application.
            while (true)
            {
                www = new WWW(localandroidurl);
                yield return www;

                // After the WWW has been yielded it is normally done; if it is not, the loop
                // simply issues a new request.
                if (www.isDone)
                {
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.Log("local error : " + www.error);

                        // The popup's retry callback sets this to false, and the WaitUntil below
                        // holds the coroutine until that happens.
                        bool wait = true;

                        (OutGameUIManager.Instance.CurMainUI_ as muTitle).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "local error"), () =>
                        {
                            wait = false;
                        },
                        () =>
                        {
                            Application.Quit();
                        });

                        yield return new WaitUntil(() => !wait);

                        // Restarts the loop, which creates a new WWW for the same path.
                        continue;
                    }

                    AssetBundle localassetbundle = www.assetBundle;

                    if (localassetbundle == null)
                    {
                        Debug.Log("local bundle null");

                        bool wait = true;

                        (OutGameUIManager.Instance.CurMainUI_ as muTitle).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "local bundle null"), () =>
                        {
                            wait = false;
                        },
                        () =>
                        {
                            Application.Quit();
                        });

                        yield return new WaitUntil(() => !wait);

                        continue;
                    }

                    // The manifest object inside the bundle is stored under the fixed asset name
                    // AssetBundleManifest.
                    localmanifest = localassetbundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

                    if (localmanifest == null)
                    {
                        Debug.Log("local manifest null");

                        bool wait = true;

                        (OutGameUIManager.Instance.CurMainUI_ as muTitle).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "local file null"), () =>
                        {
                            wait = false;
                        },
                        () =>
                        {
                            Application.Quit();
                        });

                        yield return new WaitUntil(() => !wait);

                        continue;
                    }

                    // Unload(false) releases the bundle but keeps the manifest object already
                    // loaded from it usable.
                    localassetbundle.Unload(false);

                    break;
                }
            }

            AssetBundleManifest cdnmanifest = null;

            // Uses the same retry pattern as the local loop, this time against the CDN URL. The
            // popup detail strings differ so that the failing source can be told apart.
            while (true)
            {
                www = new WWW(cdnandroidurl);
                yield return www;

                if (www.isDone)
                {
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.Log("cdn error : " + www.error);

                        bool wait = true;

                        (OutGameUIManager.Instance.CurMainUI_ as muTitle).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "cdn error"), () =>
                        {
                            wait = false;
                        },
                        () =>
                        {
                            Application.Quit();
                        });

                        yield return new WaitUntil(() => !wait);

                        continue;
                    }

                    AssetBundle cdnassetbundle = www.assetBundle;

                    if (cdnassetbundle == null)
                    {
                        Debug.Log("cdn bundle null");

                        bool wait = true;

                        (OutGameUIManager.Instance.CurMainUI_ as muTitle).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "cdn bundle error"), () =>
                        {
                            wait = false;
                        },
                        () =>
                        {
                            Application.Quit();
                        });

                        yield return new WaitUntil(() => !wait);

                        continue;
                    }

                    cdnmanifest = cdnassetbundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

                    if (cdnmanifest == null)
                    {
                        Debug.Log("cdn manifest null");

                        bool wait = true;

                        (OutGameUIManager.Instance.CurMainUI_ as muTitle).OpenPopup(StringLocalUtil.GetStrTable("popup_title01"), string.Format(StringLocalUtil.GetStrTable("bundle_update_fail"), "cdn file error"), () =>
                        {
                            wait = false;
                        },
                        () =>
                        {
                            Application.Quit();
                        });

                        yield return new WaitUntil(() => !wait);

                        continue;
                    }

                    cdnassetbundle.Unload(false);

                    break;
                }
            }

            // Both manifests are non-null here, because each loop exits only after its manifest
            // has loaded.
            AssetBundleManager.Instance.InitManifest(localmanifest, cdnmanifest);

            AssetBundleManager.RequestAllAssetBundle();

            // IsPatching is read straight after RequestAllAssetBundle. If patching started,
            // control moves to the patch step; otherwise it moves directly to data loading.
            if (AssetBundleManager.IsPatching)
                changeType = SequenceType.DATAPATCH;
            else
                changeType = SequenceType.DATALOAD;
        }
    }
}
