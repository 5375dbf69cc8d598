/*
 * Builds a player's airframe model from its equipped parts and runs the startup loading sequence.
 * That sequence fetches the asset manifest, the listed bundles and the sound clips, then hands off
 * to the tutorial or login. AirFrameCreate instantiates part models through
 * AssetBundleLoad.AssetMakeObj, so the bundles must already be loaded in AssetManager.
 * AssetBundleLoad's Start drives one coroutine that loads items one after another and updates a
 * slider and a counter. When a manifest or bundle load fails, it shows ErrorPopup and retries
 * unless the title choice is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using Loading;
using UnityEngine.UI;
using Title;

namespace Common
{
    /// <summary>
    /// Static helpers that rebuild an airframe under a parent object: they clear its children and
    /// add one model set per part type.
    /// </summary>
    public class AirFrameCreate : MonoBehaviour
    {
        /// <summary>
        /// Part type ids are num + 1, so num 2 handles type 3; the sub-weapon type is skipped.
        /// Equipped parts color materials named BaseColor or AccentColor from their master entry. A
        /// type with no equipped part gets a placeholder model in one fixed color, named dummy.
        /// </summary>
        public static void CreateAirFrame(List<UserPartsHash> partsList, GameObject parentObject)
        {
            // GameObject.Destroy is deferred to the end of the frame, so the old children are
            // still present when the shader and animator passes below collect components from
            // parentObject.
            foreach (Transform child in parentObject.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
            for (int num = 0; num < GeneralDefine.PARTS_TYPE_MAX; num++)
            {
                if (num + 1 == (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID)
                {
                    continue;
                }
                // Find returns the first part whose master type matches, so if the list holds two
                // parts of one type, only the first is built.
                UserPartsHash partsHash = partsList.Find(f => MasterAccessor.GetPartsMaster(f.partsId).type == num + 1);
                if (partsHash != null)
                {
                    MasterPartsHash partsMaster = MasterAccessor.GetPartsMaster(partsHash.partsId);
                    // A part may span several models, and each comma-separated id becomes its own
                    // instance under the parent.
                    string[] modelIds = partsMaster.modelIds.Split(',');
                    Color BaseColor;
                    ColorUtility.TryParseHtmlString("#" + partsMaster.baseColor, out BaseColor);
                    Color AccentColor;
                    ColorUtility.TryParseHtmlString("#" + partsMaster.accentColor, out AccentColor);
                    foreach (string modelId in modelIds)
                    {
                        GameObject partsModel = AssetBundleLoad.AssetMakeObj("airframe", modelId);
                        partsModel.transform.SetParent(parentObject.transform, false);
                        // Real parts are named after their user part id and placeholders after the
                        // literal dummy, so the children can be told apart by name.
                        partsModel.name = partsHash.id.ToString();
                        var renders = partsModel.GetComponentsInChildren<Renderer>();
                        foreach (var render in renders)
                        {
                            // Reading Renderer.materials returns per-renderer material instances,
                            // so recoloring here leaves the shared material assets unchanged.
                            foreach (var mat in render.materials)
                            {
                                if (mat.name.IndexOf("BaseColor") != -1)
                                {
                                    mat.SetColor("_Color", BaseColor);
                                }
                                else if (mat.name.IndexOf("AccentColor") != -1)
                                {
                                    mat.SetColor("_Color", AccentColor);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The placeholder master id is 1000 times the type plus one, e.g. num 2 gives
                    // type 3 and id 3001.
                    MasterPartsHash partsMaster = MasterAccessor.GetPartsMaster(1000 * (num + 1) + 1);
                    string[] modelIds = partsMaster.modelIds.Split(',');
                    Color BaseColor;
                    ColorUtility.TryParseHtmlString("#000000DD", out BaseColor);
                    foreach (string modelId in modelIds)
                    {
                        GameObject partsModel = AssetBundleLoad.AssetMakeObj("airframe", modelId);
                        partsModel.transform.SetParent(parentObject.transform, false);
                        partsModel.name = "dummy";
                        var renders = partsModel.GetComponentsInChildren<Renderer>();
                        foreach (var render in renders)
                        {
                            foreach (var mat in render.materials)
                            {
                                if (mat.name.IndexOf("BaseColor") != -1)
                                {
                                    mat.SetColor("_Color", BaseColor);
                                }
                                else if (mat.name.IndexOf("AccentColor") != -1)
                                {
                                    mat.SetColor("_Color", BaseColor);
                                }
                                else if (mat.name.IndexOf("FixColor") != -1)
                                {
                                    mat.SetColor("_Color", BaseColor);
                                }
                            }
                        }
                    }
                }
            }
            var renderer = parentObject.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderer.Length; i++)
            {
                for (int j = 0; j < renderer[i].materials.Length; j++)
                {
                    // Instanced materials carry an (Instance) suffix, so only the instanced
                    // default material keeps its shader. If Shader.Find returns null, no material
                    // is changed.
                    if (renderer[i].materials[j].name != "Default-Material (Instance)")
                    {
                        Shader target = Shader.Find("Toon/Basic Outline");
                        if (target)
                        {
                            renderer[i].materials[j].shader = target;
                        }
                    }
                }
            }
            var animators = parentObject.GetComponentsInChildren<Animator>();
            foreach (var animator in animators)
            {
                // Every animator under the parent, old or new, is started in the Standby state.
                animator.Play("Standby");
            }
        }
        public static void CreateAirFrame(UserPartsSettingHash formation, GameObject parentObject)
        {
            // Builds the airframe from a saved formation's parts list.
            CreateAirFrame(formation.partsList, parentObject);
        }
        public static void CreateMainAirFrame(GameObject parentObject)
        {
            // Builds the formation stored as the main setting in SaveDataManager.
            UserPartsSettingHash formation = SaveDataManager.UserPartsSettingMain;
            CreateAirFrame(formation.partsList, parentObject);
        }
    }
    /// <summary>
    /// Loading-screen component whose Start runs the whole load sequence once. The static helpers
    /// below fetch assets from bundles that AssetManager already holds.
    /// </summary>
    public class AssetBundleLoad : MonoBehaviour
    {
        public ErrorPopup ErrorPopup;
        public Slider LoadingSlider;
        public Text ProgressText;
        [SerializeField]
        string[] bundleName;
        /// <summary>
        /// Number of bundles finished, shown as the slider value and as the numerator of the
        /// progress text.
        /// </summary>
        private int ProgressNum;
        void Start()
        {
            StartCoroutine("LoadCoroutine");
        }
        System.Collections.IEnumerator LoadCoroutine()
        {
            // Logs the disk space used by Unity's cache, in bytes, before and after loading.
            Debug.Log("キャッシュデータ：" + Caching.spaceOccupied + "バイト");
            LoadingSlider.gameObject.SetActive(false);
            LoadingSlider.gameObject.SetActive(true);
            ProgressNum = 0;
            ProgressText.text = ProgressNum + "/" + bundleName.Length;
            LoadingSlider.value = ProgressNum;
            LoadingSlider.maxValue = bundleName.Length;
            while (true)
            {
                // Retries the manifest load until AssetManager reports ready. After each failure
                // it shows ErrorPopup and waits until the popup hides itself, then either returns
                // to the title scene or tries again.
                yield return AssetManager.instance.LoadManifest();
                if (AssetManager.instance.isReady)
                {
                    break;
                }
                ErrorPopup.gameObject.SetActive(true);
                yield return new WaitWhile(() => ErrorPopup.gameObject.activeSelf);
                if (ErrorPopup.IsClickedTitle)
                {
                    // Choosing the title destroys this loader and ends the sequence, so none of
                    // the later steps run.
                    Destroy(this.gameObject);
                    SceneloadManager.Instance.SceneChange("Title");
                    yield break;
                }
            }
            for (int i = 0; i < bundleName.Length; i++)
            {
                // Each bundle coroutine is awaited before the next starts, so progress advances by
                // one per finished bundle.
                yield return StartCoroutine(LoadCoroutine(bundleName[i]));
                ProgressNum++;
                ProgressText.text = ProgressNum + " / " + bundleName.Length;
                LoadingSlider.value = ProgressNum;
            }
            // Clips BGM1 through BGM11 are taken from the sound bundle, which must be among the
            // bundles just loaded.
            for (int i = 0; i < 11; i++)
            {
                yield return StartCoroutine(LoadCoroutineBGM("BGM" + (i + 1)));
            }
            // Sound effects are numbered from 3, so i from 0 to 17 loads SE3 through SE20.
            for (int i = 0; i < 18; i++)
            {
                yield return StartCoroutine(LoadCoroutineSE("SE" + (i + 3)));
            }
            Debug.Log("キャッシュデータ：" + Caching.spaceOccupied + "バイト");
            // A user id of -1 with no TutorialProgress key marks a first launch. With tutorial
            // skip, the name popup opens on the first object tagged Canvas, and at least one must
            // exist. Without skip, the key is set to 1 so the check below goes to TutorialCheck.
            if (SaveDataManager.USD.User.id == -1 && !PlayerPrefs.HasKey("TutorialProgress"))
            {
                if (TitleManager.TutorialSkip)
                {
                    Instantiate(Resources.Load<GameObject>("Prefabs/Common/NamePopup"), GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
                }
                else
                {
                    PlayerPrefs.SetInt("TutorialProgress", 1);
                    PlayerPrefs.Save();
                }
            }
            // Without skip, saved tutorial progress runs TutorialCheck, and otherwise a login
            // request goes out with the title callback. With skip, nothing further runs here.
            if (!(TitleManager.TutorialSkip))
            {
                if (PlayerPrefs.HasKey("TutorialProgress"))
                {
                    TutorialManager.TutorialCheck();
                }
                else
                {
                    GetComponent<JsonResponse>().Login(TitleManager.LoginCallBack);
                }
            }
        }
        /// <summary>
        /// Waits for the manifest, then loads one bundle using the same popup-driven retry as the
        /// manifest load.
        /// </summary>
        System.Collections.IEnumerator LoadCoroutine(string bundleName)
        {
            while (!AssetManager.instance.isReady)
            {
                yield return null;
            }
            while (true)
            {
                yield return AssetManager.instance.LoadBundle(bundleName);
                if (AssetManager.instance.IsBundleLoaded(bundleName))
                {
                    Debug.Log(bundleName + "Load Complete");
                    break;
                }
                ErrorPopup.gameObject.SetActive(true);
                yield return new WaitWhile(() => ErrorPopup.gameObject.activeSelf);
                if (ErrorPopup.IsClickedTitle)
                {
                    Destroy(this.gameObject);
                    SceneloadManager.Instance.SceneChange("Title");
                    yield break;
                }
            }
        }
        System.Collections.IEnumerator LoadCoroutineBGM(string bundleName)
        {
            while (!AssetManager.instance.isReady)
            {
                yield return null;
            }
            // Records the list size before adding, so the loop below waits until the new clip
            // entry appears. AssetLoadSound appends .mp3, so BGM1 is looked up as BGM1.mp3.
            int nowCount = SoundManager.Instance.BGM.Count;
            SoundManager.Instance.BGM.Add(AssetLoadSound("sound", bundleName));
            while (SoundManager.Instance.BGM.Count <= nowCount)
            {
                Debug.Log("Bundle" + bundleName + "Loading");
                yield return null;
            }
            Debug.Log(bundleName + "Load Complete");
        }
        System.Collections.IEnumerator LoadCoroutineSE(string bundleName)
        {
            while (!AssetManager.instance.isReady)
            {
                yield return null;
            }
            // Same pattern as the BGM loader, filling the SE list instead.
            int nowCount = SoundManager.Instance.SE.Count;
            SoundManager.Instance.SE.Add(AssetLoadSound("sound", bundleName));
            while (SoundManager.Instance.SE.Count <= nowCount)
            {
                Debug.Log("Bundle" + bundleName + "Loading");
                yield return null;
            }
            Debug.Log(bundleName + "Load Complete");
        }
        /// <summary>
        /// Loads the same eleven BGM clips from Resources/Sounds/BGM instead of the bundle. It
        /// polls each request once per frame and adds the asset cast to AudioClip.
        /// </summary>
        System.Collections.IEnumerator LoadAsyncCoroutineBGM()
        {
            while (!AssetManager.instance.isReady)
            {
                yield return null;
            }
            for (int i = 0; i < 11; i++)
            {
                string filePath = "Sounds/BGM/BGM" + (i + 1);
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>(filePath);
                while (!resReq.isDone)
                {
                    Debug.Log("Loading progress:" + resReq.progress);
                    yield return null;
                }
                SoundManager.Instance.BGM.Add(resReq.asset as AudioClip);
            }
            Debug.Log("BGM Load Complete");
        }
        /// <summary>
        /// Resources counterpart of the SE loader, covering SE3 through SE20.
        /// </summary>
        System.Collections.IEnumerator LoadAsyncCoroutineSE()
        {
            while (!AssetManager.instance.isReady)
            {
                yield return null;
            }
            for (int i = 0; i < 18; i++)
            {
                string filePath = "Sounds/SE/SE" + (i + 3);
                ResourceRequest resReq = Resources.LoadAsync<AudioClip>(filePath);
                while (!resReq.isDone)
                {
                    Debug.Log("Loading progress:" + resReq.progress);
                    yield return null;
                }
                SoundManager.Instance.SE.Add(resReq.asset as AudioClip);
            }
            Debug.Log("SE Load Complete");
        }
        /// <summary>
        /// Returns a new instance of the bundle prefab. The cast yields null when the asset is
        /// missing or is not a GameObject.
        /// </summary>
        public static GameObject AssetMakeObj(string bundleName, string assetName)
        {
            var assetObj = AssetManager.instance.GetAssetFromBundle(bundleName, assetName) as GameObject;
            return Instantiate(assetObj);
        }
        public static GameObject AssetLoadObj(string bundleName, string assetName)
        {
            // Returns the prefab itself without instantiating it.
            return AssetManager.instance.GetAssetFromBundle(bundleName, assetName) as GameObject;
        }
        public static Sprite AssetLoadSprite(string bundleName, string assetName)
        {
            // Bundle assets are looked up by file name, so the extension is appended here; icon
            // becomes icon.png.
            assetName = assetName + ".png";
            return AssetManager.instance.GetAssetFromBundle(bundleName, assetName) as Sprite;
        }
        public static TextAsset AssetLoadCsv(string bundleName, string assetName)
        {
            assetName = assetName + ".csv";
            // CSV and text assets both come back as TextAsset; only the appended extension
            // differs.
            return AssetManager.instance.GetAssetFromBundle(bundleName, assetName) as TextAsset;
        }
        public static TextAsset AssetLoadTxt(string bundleName, string assetName)
        {
            assetName = assetName + ".txt";
            return AssetManager.instance.GetAssetFromBundle(bundleName, assetName) as TextAsset;
        }
        public static AudioClip AssetLoadSound(string bundleName, string assetName)
        {
            assetName = assetName + ".mp3";
            return AssetManager.instance.GetAssetFromBundle(bundleName, assetName) as AudioClip;
        }
    }

}
