/*
 * Plays a scripted story scene. StoryInit loads a table of portrait offsets, and then JudgeText
 * runs command lines (portraits, background, sound, fades, added scenes, next scene) until it
 * reaches a dialogue line, which StoryListAdd shows as a new chat bubble at the top of the list.
 * Update types that line out a character at a time. SerifNext is reached from taps, fast and auto
 * modes, fade ends and returns from added scenes; it first completes the line and then moves on.
 * WaitingFlag pauses typing and advancing while a fade or added scene runs, and EndStory either
 * continues the tutorial or reports the story's end and loads NextSceneName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Story
{
	public class StoryManager : MonoBehaviour
	{
		public RectTransform prefab;
		public RectTransform content;
		public GameObject CharaLeft;
		public GameObject CharaCenter;
		public GameObject CharaRight;
		Vector2 LeftPosDef;
		Vector2 CenterPosDef;
		Vector2 RightPosDef;
		public GameObject BGPanel;
		public GameObject FadePanel;
		public float FadeSpeed;
		bool WaitingFlag;
		LoadStory loadStory;
		MstConfCharaPos[] ConfigCharaPos;
		bool AutoFlag;
		bool FastFlag;
		/// <summary>
		/// Static so that other screens, such as NamePopup, can see that a skip happened; it is
		/// cleared when the story or tutorial step completes.
		/// </summary>
		public static bool SkipFlag;
		float FontSpeedCounter;
		/// <summary>
		/// Number of characters of NowLineSerif shown so far. Update raises it, StoryListAdd resets
		/// it to 0 and SerifNext jumps it to the full length.
		/// </summary>
		int FontNum = 1;
		public float FontSpeed = 0.02f;
		Text NowDispStoryText;
		string NowLineSerif = string.Empty;
		string NowLineName;
		public GameObject CanvasObj;
		public GameObject BgCanvasObj;
		/// <summary>
		/// Last track started, replayed when an added scene unloads because SceneAdd stops the
		/// music.
		/// </summary>
		int NowBgmNo = 3;
		/// <summary>
		/// The portraits shown (left, right, center) when an inserted scene hid them, to show again after it.
		/// </summary>
		bool[] CharaActiveFlags;
		public GoogleAnalyticsV4 googleAnalytics;

		/// <summary>
		/// Set by EndStory; from then on chat taps and the skip, fast and auto buttons do nothing.
		/// </summary>
		bool isTapped = false;
		bool LongTapFlag = false;
		/// <summary>
		/// Holding the chat window for this many seconds turns auto mode on (see Update).
		/// </summary>
		const float longTapTime = 1f;
		float tapElapsed;
		Vector3 StartTapPos;
		Vector3 EndTapPos;

		public void SetWaitingFlag(bool b){
			WaitingFlag = b;
		}

		public void Start(){
			// For tutorial progress 9 or 11 the server user data is needed; if its name is not
			// loaded yet, log in first and start the story from CallBack.
			int progress = PlayerPrefs.GetInt ("TutorialProgress");
			if (progress == 9 || progress == 11) {
				if (Common.SaveDataManager.UserGame.name == null) {
					GetComponent<Common.JsonResponse> ().Login (CallBack);
					return;
				}
			}
			StoryInit ();
		}

		public void CallBack(){
			StoryInit ();
		}

		public void StoryInit(){
			// BGMの再生
			Common.SoundManager.Instance.PlayBGM (3);
			NowBgmNo = 3;
			loadStory = new LoadStory ();
			// Each line of this config text is charaId,offsetX,offsetY, and the offset is added to
			// a slot's default position when that character is shown. If the asset is missing, the
			// method stops here and no line is ever shown.
			TextAsset txt = AssetBundleLoad.AssetLoadTxt ("config", "StoryCharaPosition");
			if (txt == null) {

				return;
			}
			var lines = txt.text.Split (new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			// One entry per line of the file; empty lines, such as after a trailing newline, are
			// left out.
			ConfigCharaPos = new MstConfCharaPos[lines.Length];
			for (int i = 0; i < lines.Length; i++) {
				var parts = lines [i].Split (',');
				ConfigCharaPos [i].CharaID = int.Parse (parts [0]);
				ConfigCharaPos [i].PosX = float.Parse (parts [1]);
				ConfigCharaPos [i].PosY = float.Parse (parts [2]);
			}
			WaitingFlag = false;
			AutoFlag = false;
			FastFlag = false;
			// Cleared so that a skip from an earlier story does not carry over.
			SkipFlag = false;
			CharaLeft.gameObject.SetActive (false);
			CharaCenter.gameObject.SetActive (false);
			CharaRight.gameObject.SetActive (false);
			FadePanel.SetActive (false);
			// Default slot positions are read once here, before any portrait moves, so each config
			// offset is applied to the same base instead of adding up.
			LeftPosDef = CharaLeft.transform.localPosition;
			CenterPosDef = CharaCenter.transform.localPosition;
			RightPosDef = CharaRight.transform.localPosition;
			StoryListAdd ();
		}

		void Update(){
			// A hold counts only while LongTapFlag is set; LongTapEnd clears it and the timer.
			if (LongTapFlag) {
				tapElapsed += Time.deltaTime;
				if(tapElapsed >= longTapTime){
					TapBtnAuto ();
					LongTapFlag = false;
					tapElapsed = 0;
				}
			}
			if(WaitingFlag){
				return;
			}

			// Nothing is left to type, so the text stays as it is.
			if (FontNum >= NowLineSerif.Length) {
				return;
			}

			FontSpeedCounter += Time.deltaTime;
			if (FontSpeedCounter > FontSpeed) {
				// Typing skips color tags whole so no half tag ever shows. With FontNum at the
				// index of a 15-character opening tag such as <color=#01f0dc>, it jumps past the
				// tag, reveals one character, then jumps the 8-character </color> if that comes
				// next. This matches the per-character tags that SerifExtraction builds.
				if (NowLineSerif.IndexOf ("<color=") != -1) {
					if (FontNum == NowLineSerif.IndexOf ("<color=", FontNum)){
						FontNum += 15;
					}
					FontNum += 1;
					if (FontNum == NowLineSerif.IndexOf ("</color>", FontNum)){
						FontNum += 8;
					}
				} else {
					FontNum += 1;
				}
				FontSpeedCounter = 0;
			}
			NowDispStoryText.text = NowLineSerif.Substring(0, FontNum);
		}

		public void StoryListAdd(){
			// JudgeText runs any command lines and returns true only when it has loaded a dialogue
			// line into NowLineName and NowLineSerif.
			if (JudgeText ()) {
				// Older bubbles are greyed and lose their arrow, so only the newest looks active.
				foreach (Transform child in content.transform) {
					child.Find ("ChatWindow/Arrow").gameObject.SetActive (false);
					child.Find ("ChatWindow").GetComponent<Image> ().color = new Color (0.7f, 0.7f, 0.7f, 0.7f);
					child.Find ("ChatWindow/NameTitle").GetComponent<Image> ().color = new Color (0.7f, 0.7f, 0.7f, 0.7f);
					child.Find ("ChatWindow/SerifText").GetComponent<Text> ().color = new Color (0.7f, 0.7f, 0.7f, 0.7f);
					child.Find ("ChatWindow/NameTitle/NameText").GetComponent<Text> ().color = new Color (0.7f, 0.7f, 0.7f, 0.7f);
				}

				RectTransform chatPrefab = Instantiate(prefab);
				chatPrefab.SetParent(content, false);
				chatPrefab.transform.SetAsFirstSibling();
				chatPrefab.Find ("ChatWindow/NameTitle/NameText").GetComponent<Text> ().text = NowLineName;
				NowDispStoryText = chatPrefab.Find ("ChatWindow/SerifText").GetComponent<Text> ();
				// Typing of the new line restarts from zero characters.
				FontNum = 0;

				// Fast mode advances 0.1 s later and auto mode 1 s later; if the line is still
				// typing then, SerifNext completes it and goes on.
				if (FastFlag) {
					Invoke ("SerifNext", 0.1f);
				} else if (AutoFlag) {
					Invoke ("SerifNext", 1);
				}

			} else {
				// JudgeText also returns false when it has started a fade or added scene, which
				// set WaitingFlag before returning. In that case the coroutine calls SerifNext
				// later, so the story must not end here.
				if(!WaitingFlag){
					EndStory ();
				}
			}
		}

		public void SerifNext(){
			if (WaitingFlag) {
				return;
			}
			// While the line is still typing, a call only completes it; in fast or auto mode it
			// goes on to the next line at once.
			if (FontNum < NowLineSerif.Length) {
				FontNum = NowLineSerif.Length;
				NowDispStoryText.text = NowLineSerif;
				if (!FastFlag && !AutoFlag) {
					return;
				}
			}
			if (loadStory.JudgeLength ()) {
				StoryListAdd ();
			} else {
				EndStory ();
			}
		}

		public void TapBtnChatWindow(){
			// StartTapPos and EndTapPos come from LongTapStart and LongTapEnd. A vertical move
			// over 10 units counts as a drag, not a tap.
			float moveY = EndTapPos.y - StartTapPos.y;
			float range = 10;

			if (Mathf.Abs(moveY) > range)
			{
				return;
			}
			if (isTapped) {
				return;
			}
			SerifNext ();
		}

		public void LongTapStart(){
			LongTapFlag = true;
			StartTapPos = Input.mousePosition;
		}

		/// <summary>
		/// Releasing while auto mode is on turns it off, so a long hold gives auto mode only until
		/// release. This also ends auto mode that was set with the auto button.
		/// </summary>
		public void LongTapEnd(){
			tapElapsed = 0;
			LongTapFlag = false;
			EndTapPos = Input.mousePosition;
			if (AutoFlag) {
				TapBtnAuto ();
			}
		}

		public void TapBtnSkip(){
			if (isTapped) {
				return;
			}
			googleAnalytics.LogEvent ("ストーリー", "スキップ", "ストーリー" + Common.SaveDataManager.SelectedMissionId, 1);
			SkipFlag = true;
			// With no saved user name and tutorial progress 3, skipping opens the name entry scene
			// instead of ending. SkipFlag stays true there, and NamePopup completes the story when
			// it is set.
			if ((!PlayerPrefs.HasKey ("UserName")) && PlayerPrefs.GetInt ("TutorialProgress") == 3) {
				///////チュートリアル　名前入力画面に移動
				Common.SceneloadManager.Instance.SceneChange ("StoryNameEntry");
			} else {
				EndStory ();
				Common.SoundManager.Instance.PlaySE (0);
			}
		}

		public void TapBtnFast(){
			if (isTapped) {
				return;
			}
			// Turning fast mode on advances at once. Turning it off only stops the timed advance
			// that StoryListAdd schedules for later lines.
			FastFlag = !FastFlag;
			if (FastFlag) {
				SerifNext ();
			}
			Common.SoundManager.Instance.PlaySE (0);
		}

		public void TapBtnAuto(){
			if (isTapped) {
				return;
			}
			AutoFlag = !AutoFlag;
			if (AutoFlag) {
				SerifNext ();
			}
			Common.SoundManager.Instance.PlaySE (0);
		}

		/// <summary>
		/// Scene loaded after the story; ::NEXT_SCENE lines change it, and StoryInit does not reset
		/// it.
		/// </summary>
		public static string NextSceneName = "AreaMap";

		/// <summary>
		/// Raises the panel's alpha from 0 toward 1 by FadeSpeed per second, one step a frame; with
		/// FadeSpeed 2 this takes about half a second. FadeSpeed must be positive or the loop never
		/// ends. At the end the panel is hidden and SerifNext resumes the script.
		/// </summary>
		public IEnumerator FadeOut(string colorCode){
			Color fadeColor;
			ColorUtility.TryParseHtmlString (colorCode, out fadeColor);
			WaitingFlag = true;
			FadePanel.SetActive (true);
			for (float i = 0; i < 1; i += FadeSpeed * Time.deltaTime) {
				fadeColor.a = i;
				FadePanel.GetComponent<Image> ().color = fadeColor;
				yield return null;
			}
			WaitingFlag = false;
			FadePanel.SetActive (false);
			SerifNext ();
		}

		/// <summary>
		/// Same as FadeOut, with the alpha falling from 1 to 0.
		/// </summary>
		public IEnumerator FadeIn(string colorCode){
			Color fadeColor;
			ColorUtility.TryParseHtmlString (colorCode, out fadeColor);
			WaitingFlag = true;
			FadePanel.SetActive (true);
			for (float i = 1; i > 0; i -= FadeSpeed * Time.deltaTime) {
				fadeColor.a = i;
				FadePanel.GetComponent<Image> ().color = fadeColor;
				yield return null;
			}
			WaitingFlag = false;
			FadePanel.SetActive (false);
			SerifNext ();
		}

		/// <summary>
		/// Hides the story UI and portraits, stops the music and loads a scene on top of this one.
		/// Portrait visibility is saved so that SceneManager_sceneUnloaded can restore it.
		/// </summary>
		IEnumerator SceneAdd(string sceneName){
			WaitingFlag = true;
			CanvasObj.SetActive (false);
			BgCanvasObj.SetActive (false);
			CharaActiveFlags = new bool[] { CharaLeft.activeSelf, CharaRight.activeSelf, CharaCenter.activeSelf };
			CharaLeft.SetActive (false);
			CharaRight.SetActive (false);
			CharaCenter.SetActive (false);
			Common.SoundManager.Instance.StopBGM ();
			SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
			// Additive LoadScene completes on a later frame, so the method waits before making the
			// scene active.
			Scene scene = SceneManager.GetSceneByName(sceneName);
			while(!scene.isLoaded){
				yield return null;
			}
			SceneManager.SetActiveScene(scene);
			// Subscribed only after loading, the handler runs on the next scene unload of any kind
			// and removes itself first, so it runs once per added scene.
			SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
		}

		void SceneManager_sceneUnloaded(Scene arg0)
		{
			SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
			CanvasObj.SetActive (true);
			BgCanvasObj.SetActive (true);
			CharaLeft.SetActive (CharaActiveFlags [0]);
			CharaRight.SetActive (CharaActiveFlags [1]);
			CharaCenter.SetActive (CharaActiveFlags [2]);
			WaitingFlag = false;
			Common.SoundManager.Instance.PlayBGM (NowBgmNo);
			SerifNext ();
		}

		bool JudgeText(){

			while (loadStory.JudgeLength ()) {
				string line = loadStory.NextLine ();
				// Empty lines are skipped without stopping.
				if (line.Length <= 0) {
					continue;
				}
				// A // ends the line's text and a line that starts with it is skipped; Hi//note
				// becomes Hi. This also applies to command lines.
				if (line.IndexOf ("//") != -1) {
					int commentStartPos = line.IndexOf ("//");
					if (commentStartPos != 0) {
						line = line.Substring (0, commentStartPos);
					} else {
						continue;
					}
				}
				// Lines holding :: are commands. They are checked in this order, the first match
				// wins, and each value is the text after the first '='.
				if (line.IndexOf ("::") != -1) {
					if (line.IndexOf ("::CL_") != -1) {
						CommonScript (line, CharaLeft);
					} else if (line.IndexOf ("::CC_") != -1) {
						CommonScript (line, CharaCenter);
					} else if (line.IndexOf ("::CR_") != -1) {
						CommonScript (line, CharaRight);
					} else if (line.IndexOf ("::BG_CHANGE") != -1) {
							// int.Parse accepts a trailing '\r' from a CRLF file as white space,
							// so a value of 07\r names sprite 7.
							string val = line.Substring (line.IndexOf ("=") + 1);
							BGPanel.GetComponent<Image> ().sprite = Common.AssetBundleLoad.AssetLoadSprite ("storyimage", int.Parse (val).ToString ());
					} else if (line.IndexOf ("::BGM_PLAY") != -1) {
							string val = line.Substring (line.IndexOf ("=") + 1);
							Common.SoundManager.Instance.PlayBGM (int.Parse (val));
							NowBgmNo = int.Parse (val);
					} else if (line.IndexOf ("::BGM_STOP") != -1) {
							Common.SoundManager.Instance.StopBGM ();
					} else if (line.IndexOf ("::SE_PLAY") != -1) {
							string val = line.Substring (line.IndexOf ("=") + 1);
							Common.SoundManager.Instance.PlaySE (int.Parse (val));
					} else if (line.IndexOf ("::FADE_OUT_COLOR") != -1) {
							// String values have '\r' and '\n' removed, since they are used as-is
							// for color codes and scene names.
							string val = line.Substring (line.IndexOf ("=") + 1).Replace("\r", string.Empty).Replace("\n", string.Empty);
							// The coroutine has already set WaitingFlag before this return, and it
							// calls SerifNext when done.
							StartCoroutine (FadeOut (val));
							return false;
					} else if (line.IndexOf ("::FADE_IN_COLOR") != -1) {
							string val = line.Substring (line.IndexOf ("=") + 1).Replace("\r", string.Empty).Replace("\n", string.Empty);
							StartCoroutine (FadeIn (val));
							return false;
					} else if (line.IndexOf ("::ADD_SCENE") != -1) {
							string val = line.Substring (line.IndexOf ("=") + 1);
							val = val.Replace("\r", string.Empty).Replace("\n", string.Empty);
							StartCoroutine (SceneAdd (val));
							return false;
					} else if (line.IndexOf ("::NEXT_SCENE") != -1) {
							string val = line.Substring (line.IndexOf ("=") + 1);
							// This only sets the destination of EndStoryCallback; reading goes on.
							NextSceneName = val.Replace("\r", string.Empty).Replace("\n", string.Empty);
					}
				} else {
					// A line of the form [Name]text gives the speaker and the text. For [Ann]Hi,
					// lastPos is 4, so Substring(1, 3) is Ann and the text is Hi. A line without a
					// leading '[' has no speaker.
					if (line.IndexOf ('[') == 0) {
						int firstPos = line.IndexOf ("[") + 1;
						int lastPos = line.IndexOf ("]");
						NowLineName = line.Substring (firstPos, lastPos - 1);
						if (NowLineName == "PLAYER") {
							// The saved user name is used, falling back to the server name when
							// none is saved.
							NowLineName = PlayerPrefs.GetString ("UserName", Common.SaveDataManager.UserGame.name);
						}
						string str = line.Substring (lastPos + 1);
						SerifExtraction (str);
					} else {
						NowLineName = string.Empty;
						SerifExtraction (line);
					}
					// A dialogue line stops reading so that StoryListAdd can show it.
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Each character of the name gets its own color tag, so Ann becomes three tagged pieces,
		/// each 24 characters long, and Update reveals the name one character at a time.
		/// </summary>
		void SerifExtraction(string str){
			if (str.IndexOf ("[PLAYER]") != -1) {
				string colorTextStr = string.Empty;
				for (int i = 0; i < PlayerPrefs.GetString ("UserName", Common.SaveDataManager.UserGame.name).Length; i++) {
					colorTextStr += "<color=#01f0dc>" + PlayerPrefs.GetString ("UserName", Common.SaveDataManager.UserGame.name) [i] + "</color>";
				}
				NowLineSerif = str.Replace ("[PLAYER]", colorTextStr);
			} else {
				NowLineSerif = str;
			}
		}

		//キャラクター表示用処理 文字列と表示するキャラクビジュアルを渡す
		void CommonScript(string str, GameObject charaImage){
			Color normal = new Color (1, 1, 1, 1);
			Color dark = new Color (0.5f, 0.5f, 0.5f, 1);
			// For ::CL_DISP_CHARA_ID=5_FACE_ID=2, charaId is the text between CHARA_ID= (9
			// characters) and _FACE_ID=, here 5, and faceId is the text after FACE_ID=, here 2.
			// Without a face part, face 1 is used.
			if (str.IndexOf ("DISP_CHARA_ID=") != -1) {
				//キャラ表示
				int charaId;
				int faceId;
				int charaIdStart = str.IndexOf ("CHARA_ID=") + 9;
				if (str.IndexOf ("_FACE_ID=") != -1) {
					int endPos = str.IndexOf ("_FACE_ID=");
					charaId = int.Parse (str.Substring (charaIdStart, endPos - charaIdStart));
					faceId = int.Parse (str.Substring (str.IndexOf ("FACE_ID=") + 8));
				} else {
					charaId = int.Parse (str.Substring (charaIdStart));
					faceId = 1;
				}
				CharaCreate.CreateChara (charaId, faceId, 1, 1, 1, 1, charaImage);
				charaImage.gameObject.SetActive (true);

				// The first config row for this character moves the slot from its default position
				// by the row's offset; with no row, the slot keeps its current position.
				for (int i = 0; i < ConfigCharaPos.Length; i++) {
					if (ConfigCharaPos [i].CharaID == charaId) {
						Vector2 pos = new Vector2 (ConfigCharaPos [i].PosX, ConfigCharaPos [i].PosY);
						if (charaImage.name == "CharaLeft") {
							charaImage.transform.localPosition = LeftPosDef + pos;
						}
						if (charaImage.name == "CharaCenter") {
							charaImage.transform.localPosition = CenterPosDef + pos;
						}
						if (charaImage.name == "CharaRight") {
							charaImage.transform.localPosition = RightPosDef + pos;
						}
						break;
					}
				}

				// Every sprite is lifted by a band per slot: center 30, left 20, any other slot
				// 10, so the center portrait draws over the others.
				int layer;
				if (charaImage.name == "CharaLeft") {
					layer = 20;
				} else if (charaImage.name == "CharaCenter") {
					layer = 30;
				} else {
					layer = 10;
				}

				SpriteRenderer[] sps = charaImage.GetComponentsInChildren<SpriteRenderer> ();
				foreach(SpriteRenderer sp in sps){
					sp.sortingOrder += layer;
				}
			} else if (str.IndexOf ("HIDE_CHARA") != -1) {
				//キャラ非表示
				charaImage.gameObject.SetActive (false);
			} else if (str.IndexOf ("LAYER=") != -1) {
				//レイヤー隠し
				int layer1 = 30;
				int layer2 = 20;
				int layer3 = 10;
				int[] hideLayerOffset = new int[] { layer1, layer2, layer3 };
				// Each sprite's order drops the highest band it reaches (30, 20 or 10) and gains
				// the band chosen by hideLayer, where 0, 1 and 2 pick 30, 20 and 10. An order of
				// 23 with LAYER=0 becomes 3 and then 33.
				int hideLayer = int.Parse (str.Substring (str.IndexOf ("=") + 1));

				SpriteRenderer[] sps = charaImage.GetComponentsInChildren<SpriteRenderer> ();
				for (int i = 0; i < sps.Length; i++) {
					if (sps [i].sortingOrder >= layer1) {
						sps [i].sortingOrder -= layer1;
					} else if (sps [i].sortingOrder >= layer2) {
						sps [i].sortingOrder -= layer2;
					} else if (sps [i].sortingOrder >= layer3) {
						sps [i].sortingOrder -= layer3;
					}
					sps [i].sortingOrder += hideLayerOffset [hideLayer];
				}
			} else if (str.IndexOf ("BRIGHT_ON") != -1) {
				//カラー解除
				SpriteRenderer[] sps = charaImage.GetComponentsInChildren<SpriteRenderer> ();
				for (int i = 0; i < sps.Length; i++) {
					sps [i].color = normal;
				}
			} else if (str.IndexOf ("BRIGHT_OFF") != -1) {
				SpriteRenderer[] sps = charaImage.GetComponentsInChildren<SpriteRenderer> ();
				for (int i = 0; i < sps.Length; i++) {
					sps [i].color = dark;
				}
				//カラー暗く
			}
		}

		/// <summary>
		/// In the tutorial, the step's clear is logged and NextTutorial moves on; when it returns
		/// false, a login leads to TitleManager.LoginCallBack. Outside the tutorial, the server is
		/// told that the mission's story ended, and EndStoryCallback changes the scene.
		/// </summary>
		void EndStory(){
			isTapped = true;
			if (PlayerPrefs.HasKey ("TutorialProgress")) {
				googleAnalytics.LogEvent ("チュートリアル", "クリア", "チュートリアル" + PlayerPrefs.GetInt ("TutorialProgress"), 1);
				StoryManager.SkipFlag = false;
				if (!Common.TutorialManager.NextTutorial ()) {
					GetComponent<Common.JsonResponse> ().Login (Title.TitleManager.LoginCallBack);
				}
			} else {
				GetComponent<Common.JsonResponse> ().EndStory (Common.SaveDataManager.SelectedMissionId, 1, EndStoryCallback);
			}
		}

		/// <summary>
		/// Saves the current scene as the previous one before loading NextSceneName, then clears
		/// SkipFlag.
		/// </summary>
		void EndStoryCallback(){
			googleAnalytics.LogEvent ("ストーリー", "クリア", "ストーリー" + Common.SaveDataManager.SelectedMissionId, 1);

			Common.SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene ().name;
			Common.SaveDataManager.WriteUserSaveData ();
			Common.SceneloadManager.Instance.SceneChange (NextSceneName);
			StoryManager.SkipFlag = false;
		}
	}
}
