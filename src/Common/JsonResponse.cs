/*
 * Wraps the game's HTTP API for a Unity scene. Each public request method builds a list of key and
 * value parameters. JsonDeserialize then adds the app version, data version and current time,
 * sorts the list by key, signs it with the saved user's secretKey through EncryptionScript, and
 * starts a transport coroutine. URLStart shows a loading panel, retries failed requests through a
 * dialog, and passes the reply text to a deserializer delegate; URLStartOnBackground sends once
 * without any UI. The deserializers parse the reply with LitJson, merge its update, delete,
 * replace and other blocks into SaveDataManager, destroy the loading panel and invoke the caller's
 * callback, while replies carrying clientAction go to ClientAction instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using LitJson;
namespace Common{
/// <summary>
/// A MonoBehaviour, so requests can run as coroutines through StartCoroutine. The scene needs an
/// object tagged Canvas, because URLStart, ClientAction and the data-version dialog all look it up
/// by that tag and take the first match.
/// </summary>
public class JsonResponse : MonoBehaviour
{

	/// <summary>
	/// The caller's continuation, invoked with no arguments once a reply has been stored. It is not
	/// invoked on the data-version reset path, on the clientAction path, or by background sends.
	/// </summary>
	public delegate void CallbackFunc();

	/// <summary>
	/// Optional debug outputs: when these are assigned, PurcaseBank writes the receipt's json text
	/// into jsonText and its signature into sigText.
	/// </summary>
	public Text jsonText;
	public Text sigText;
	public Text resText;
	/// <summary>
	/// Panel created by URLStart and destroyed by the deserializers or by ClientAction. The field
	/// holds only the most recently created panel, so a deserializer destroys whatever URLStart
	/// last stored here.
	/// </summary>
	private GameObject LoadingPanel;

	/// <summary>
	/// LitJsonのキャスト設定
	/// </summary>
	public static void LitJsonInitial()
	{
		//LitJsonには型変換の機能しかないので、doubleに変換した上でstaticメソッドを使用し、floatへ変換している。
		//これによって、元データが1.2だった場合、まれに1.199999や、1.2000001といった値になることがある。
		//これはUnityを使用する限りにおいて、float型では2進数の桁数の関係で、完全に10進数で切り捨てられないのが原因らしい。
		JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
		// Registration is global to JsonMapper, so this must run before any reply is mapped. JSON
		// numbers read as double can then fill float members, and numbers read as int can fill
		// long members; for example, an id of 42 lands in a long field.
		JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
		JsonMapper.RegisterImporter<int, long>(Convert.ToInt64);

	}

	//戻り値無しのメソッドをデリゲート
	private delegate void DeserializeFunc(string st, CallbackFunc cf);

	//通信ニュートラルのデリゲート
	private delegate IEnumerator CommunicationFunc(string url, WWWForm form, DeserializeFunc DeserializeScript, CallbackFunc cf);

	/// <summary>
	/// 通信処理共通部 生成返し リクエスト
	/// </summary>
	/// <param name="URL">URL文字列</param>
	/// <param name="DeserializeScript">デリゲート生成返し内の処理</param>
	/// <param name="QueryString">クエリストリング配列</param>
	private IEnumerator URLStart(string url, WWWForm form, DeserializeFunc DeserializeScript, CallbackFunc cf)
	{
		//canvasがある前提で
		GameObject canvas = GameObject.FindGameObjectsWithTag("Canvas")[0];
		// The panel is parented under the first Canvas-tagged object, and indexing the result at 0
		// throws if there is none. The panel stays up across retries and is removed by the
		// deserializer, not by this coroutine.
		LoadingPanel = Instantiate(Resources.Load("Prefabs/Common/Loading"), canvas.transform) as GameObject;
		string resultText = string.Empty;
		// Repeats the same URL and form until a request finishes without error. After an error,
		// the result of ShowRetryDialog is yielded before the loop goes round again, so no new
		// request is made until that yield completes.
		while (true)
		{
			// The using block disposes each WWW before a retry creates a new one. That is why the
			// reply text is copied into resultText inside the block.
			using (WWW www = new WWW(url, form))
			{
				yield return www;
				if (!string.IsNullOrEmpty(www.error)){
					yield return MessageDialog.ShowRetryDialog(canvas.GetComponent<Canvas>());
					continue;//リトライを押されたときの処理を記載
				}
				resultText = www.text;
			}
			// Reached only after a successful request, because the error branch continues the loop
			// instead.
			break;
		}
		//通信終了後に、渡されたデリゲートを実行する
		DeserializeScript(resultText, cf);
	}

	/// <summary>
	/// A send-once variant with no loading panel and no retry. On a network error the coroutine
	/// ends and nothing is parsed. The deserializer runs only when both it and the callback are
	/// non-null, so SendExceptionLog, which passes null for both, never reads the reply.
	/// </summary>
	private IEnumerator URLStartOnBackground(string url, WWWForm form, DeserializeFunc deserializeScript, CallbackFunc cf)
	{
		string resultText;
		using (WWW www = new WWW(url, form))
		{
			yield return www;
			if (!string.IsNullOrEmpty(www.error)){
				yield break;
			}
			resultText = www.text;
		}
		if(deserializeScript != null && cf != null){
			deserializeScript(resultText, cf);
		}
	}

	/// <summary>
	/// 通信共通部
	/// </summary>
	/// <param name="URL">URL文字列</param>
	/// <param name="DeserializeScript">戻り値なしデリゲート処理内容</param>
	/// <param name="QueryString">クエリストリング文字列</param>
	private void JsonDeserialize(string URL, List<QueryParamData> QueryString, DeserializeFunc DeserializeScript, CallbackFunc cf)
	{
		// The default transport is URLStart, so every request method that does not name a
		// transport gets the loading panel and the retry dialog.
		JsonDeserialize(URL, QueryString, DeserializeScript, cf, URLStart);
	}

	/// <summary>
	/// Turns an action path and a parameter list into a signed POST form, then starts the given
	/// transport coroutine. It appends to the caller's list and sorts it in place, so the list
	/// passed in comes back three entries longer and reordered.
	/// </summary>
	private void JsonDeserialize(string URL, List<QueryParamData> QueryString, DeserializeFunc DeserializeScript, CallbackFunc cf ,CommunicationFunc comFunc)
	{
		//URLを切り取り（バックでのURLを変更するため）
		string Action = URL;
		// Action is kept without the prefix because the signature below begins with "/" + Action,
		// while the request itself goes to domain + folder + Action. ClientAction case 40 can
		// change both prefix parts at run time.
		URL = string.Format(SaveDataManager.AccessURLDomain + SaveDataManager.AccessURLFolder + Action);

		// These three fields are added to every signed request. dataVer is the same USD.DataVer
		// that DeserializeCommon compares with the dataVer in the reply.
		QueryString.Add(new QueryParamData(){key="appVer",value=VersionCheck.GetAppVersion()});
		QueryString.Add(new QueryParamData(){key="dataVer",value=SaveDataManager.USD.DataVer});
		QueryString.Add(new QueryParamData(){key="currentTime",value=SaveDataManager.GetNowTime().ToString()});
		// Sorting by key fixes one order shared by the form fields and the signature string. The
		// comparison is textual, so array keys order by character: userPartsIds[10] sorts before
		// userPartsIds[2].
		QueryString.Sort((a,b)=>{return string.Compare(a.key, b.key);});
		WWWForm form = new WWWForm();
		foreach (QueryParamData param in QueryString)
		{
			string output = param.value;
			// A null value is sent as the text null in the form. The signature loop below
			// concatenates the same null as an empty string, giving "&key=".
			if (output == null)
				output = "null";
			form.AddField(param.key, output);
		}
		// Signature input is "/" + action, then "&key=value" for every sorted parameter, then ":"
		// + the user's secret key. For action "login/top" with appVer, currentTime, dataVer and
		// userId it reads "/login/top&appVer=..&currentTime=..&dataVer=..&userId=..:" + key.
		string resultAuthCode = "/" + Action;
		foreach(QueryParamData param in QueryString){
			resultAuthCode = resultAuthCode+"&" + param.key + "=" + param.value;
		}
		// USD.User is replaced by DeserializeUser whenever a reply updates user, so every later
		// request signs with the key from the latest such reply.
		resultAuthCode = resultAuthCode + ":" + SaveDataManager.USD.User.secretKey;
		// The whole signature input goes through EncryptionScript.Encryption and is added last as
		// authCode. It is therefore outside the sorted list and is not part of the text it signs.
		form.AddField("authCode",EncryptionScript.Encryption(resultAuthCode));

		//生成〜リクエストまでの処理をコルーチンが終了した後に、渡されたデリゲートを実行する
		StartCoroutine(comFunc(URL, form, DeserializeScript, cf));
	}

	/// <summary>
	/// サーバステータス通信デリゲート
	/// </summary>
	/// <param name="Callback"></param>
	public void ServerStatus(CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("Server_Status/top", QueryString, this.DeserializeCommon, Callback);
		//コルーチンを経由して値を直接返すことはできないので、ここでDebugする
		Debug.Log("バージョンチェック開始");
	}

	/// <summary>
	/// 会員登録通信
	/// </summary>
	public void MemberRegistration(string userName, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// The name is URL-escaped before it enters both the form field and the signature string,
		// so the signed text carries the escaped form of the name.
		QueryString.Add(new QueryParamData(){key = "name", value = WWW.EscapeURL(userName)});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("account/regist",QueryString,this.DeserializeCommon, Callback);
		//コルーチンを経由して値を直接返すことはできないので、ここでDebugする
		Debug.Log("会員登録通信開始");
	}

	/// <summary>
	/// ログイン通信デリゲート
	/// </summary>
	/// <param name="Callback"></param>
	public void Login(CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// Login sends only the stored user id. Whatever the reply's update block holds is then
		// merged by DeserializeCommon, which can replace the saved user and with it the key used
		// for signing.
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("login/top",QueryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// パーツ設定通信
	/// </summary>
	/// <param name="id">メインパーツのユーザPartsId</param>
	/// <param name="userPartsIds">搭載パーツ一覧</param>
	/// <param name="Callback">完了後のデリゲート</param>
	public void PartsSetting(long id, long[] userPartsIds ,CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// The main part id goes under the key id, and each mounted part goes under an indexed key.
		// An empty array adds no indexed keys, and userPartsIds must be non-null because its
		// Length is read.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key ="id", value=id.ToString()});
		for(int i=0;i<userPartsIds.Length;i++){
			QueryString.Add(new QueryParamData(){key = "userPartsIds["+i+"]", value = userPartsIds[i].ToString()});
		}
		JsonDeserialize("User_Machine/edit", QueryString, this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// パーツステータス通信
	/// </summary>
	/// <param name="partsId">マスターデータのパーツID</param>
	/// <param name="no">マシン上の搭載値</param>
	/// <param name="status">ステータス値</param>
	/// <param name="Callback">完了後のデリゲート</param>
	public void PartsStatusUpdate(long partsId, int no, int status ,CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// The master parts id is sent under basePartsId, alongside the slot number no and the
		// status value, all as decimal text.
		QueryString.Add(new QueryParamData(){key="userId",value=SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key="basePartsId",value=partsId.ToString()});
		QueryString.Add(new QueryParamData(){key="no",value=no.ToString()});
		QueryString.Add(new QueryParamData(){key="status",value=status.ToString()});
		JsonDeserialize("User_Machine/UpdateStatus",QueryString,this.DeserializeCommon,Callback);
	}

	/// <summary>
	///	パーツ売却
	/// </summary>
	/// <param name="userPartsIds"></param>
	/// <param name="Callback"></param>
	public void SellParts(long[] userPartsIds, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// Uses the same indexed-key layout as PartsSetting: with ids {5, 9}, the form gets
		// userPartsIds[0]=5 and userPartsIds[1]=9.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		for(int i=0;i<userPartsIds.Length;i++){
			QueryString.Add(new QueryParamData(){key = "userPartsIds["+i+"]", value = userPartsIds[i].ToString()});
		}
		JsonDeserialize("Shop/SellParts",QueryString,this.DeserializeCommon,Callback);
	}

	/// <summary>
	/// パーツ合成
	/// </summary>
	/// <param name="basePartsID"></param>
	/// <param name="materialPartsIds"></param>
	/// <param name="Callback"></param>
	public void CombineParts(long basePartsID, long[] materialPartsIds, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// After sorting, the signature reads
		// /user_Machine/combine&appVer=..&basePartsId=..&currentTime=..&dataVer=..&materialPartsIds[0]=..&userId=..
		// followed by ":" and the key. The action text is used exactly as written, both in the URL
		// and in the signature.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "basePartsId", value = basePartsID.ToString()});
		for(int i=0;i<materialPartsIds.Length;i++){
			QueryString.Add(new QueryParamData(){key = "materialPartsIds["+i+"]", value = materialPartsIds[i].ToString()});
		}
		JsonDeserialize("user_Machine/combine",QueryString,this.DeserializeCommon,Callback);
	}


	/// <summary>
	/// パーツ進化処理
	/// 意図的に、一つしか素材にできないように素材を単数に
	/// </summary>
	/// <param name="basePartsID"></param>
	/// <param name="materialPartsId"></param>
	/// <param name="Callback"></param>
	public void EvoParts(long basePartsID, long materialPartsId, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// A single material id is sent under the non-indexed key materialPartsId, unlike the
		// indexed materialPartsIds keys of CombineParts.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "basePartsId", value = basePartsID.ToString()});
		QueryString.Add(new QueryParamData(){key = "materialPartsId", value = materialPartsId.ToString()});
		JsonDeserialize("user_Machine/Evo",QueryString,this.DeserializeCommon,Callback);
	}

	/// <summary>
	/// ガチャ処理
	/// </summary>
	/// <param name="gachaId"></param>
	/// <param name="Callback"></param>
	public void Gacha(int gachaId, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// gachaId is sent as decimal text. DeserializeCommon merges the reply, and any user_gacha
		// rows in its update block are upserted by gachaId in DeserializeUserGacha.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "gachaId", value = gachaId.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("gacha/draw",QueryString,this.DeserializeCommon,Callback);
	}

	/// <summary>
	/// Sends only the user id plus the common fields. The reply is handled by DeserializeCommon,
	/// like the other plain actions.
	/// </summary>
	public void RecoverEnByRareMetal(CallbackFunc callback)
	{
		List<QueryParamData> queryString = new List<QueryParamData>();
		queryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		JsonDeserialize("Item/RecoverEnByRareMetal",queryString,this.DeserializeCommon,callback);
	}

	/// <summary>
	/// 課金
	/// </summary>
	/// <param name="Callback"></param>
	public void PurcaseBank(string receipt, CallbackFunc Callback)
	{
		//受け取ったレセート情報をjson形式で石原化
		JsonData recieptJson = JsonMapper.ToObject(receipt);
		// The receipt is JSON whose Payload member is itself a JSON string, so it is parsed a
		// second time to reach json and signature. The string casts throw if those members are
		// missing or are not strings.
		JsonData payload = JsonMapper.ToObject((string)recieptJson["Payload"]);
		string recieved_data = (string)payload["json"];
		string signature = (string)payload["signature"];

		// UnityEngine.Object's bool conversion skips these writes when the Text fields are
		// unassigned or have been destroyed.
		if(jsonText){jsonText.text = recieved_data;}
		if(sigText){sigText.text = signature;}

		// Only the signature is URL-escaped; the json data is sent as received. The escaped
		// signature is what goes into both the form and the signed string.
		string signeture_encode = WWW.EscapeURL(signature);

		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "data",value = recieved_data.ToString()});
		QueryString.Add(new QueryParamData(){key = "sig",value = signeture_encode.ToString()});

		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("purcase_bank/top",QueryString,this.DeserializeCommon, Callback);
	}


	/// <summary>
	/// ゲーム引継ぎコード送信
	/// </summary>
	/// <param name="Callback">送信後に行う処理</param>
	public void ContinueCodeIssue(string continuePass, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// continuePass must be non-null, since ToString is called on it. Any user_continue block
		// that the reply carries under replace is stored in SaveDataManager.UserContinue through
		// DeserializeReplace.
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "continuePass",value = continuePass.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("continue/Publish",QueryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// ゲーム引継ぎ実行
	/// </summary>
	/// <param name="continueKey">引継ぎコード</param>
	/// <param name="continuePass">引継ぎパスワード</param>
	/// <param name="Callback">結果表示用のデリゲート</param>
	public void ContinueExecute(string continueKey, string continuePass, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// No userId is sent: the transfer is identified by continueKey and continuePass. The
		// request is still signed with the secretKey of the locally saved user, so USD.User must
		// be set.
		QueryString.Add(new QueryParamData(){key = "continueKey",value = continueKey.ToString()});
		QueryString.Add(new QueryParamData(){key = "continuePass",value = continuePass.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("continue/Execute",QueryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// 友達検索
	/// </summary>
	/// <param name="friendCode">ターゲットの友達コード</param>
	/// <param name="Callback">完了後のデリゲート</param>
	public void FriendSearch(string friendCode, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// The friend code is sent as is, without a userId. The reply goes to
		// JsonDeserializeFriendSearch instead of DeserializeCommon.
		QueryString.Add(new QueryParamData(){key = "friendCode",value = friendCode});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("Friend/Search",QueryString,this.JsonDeserializeFriendSearch, Callback);
	}

	/// <summary>
	/// Unlike DeserializeCommon, this skips the dataVer check and reads its result from
	/// response.cache. The result is stored as SaveDataManager.SearchFriend, not in the saved user
	/// data. The clientAction test is a plain substring search of the raw reply text.
	/// </summary>
	public void JsonDeserializeFriendSearch(string value, CallbackFunc Callback)
	{
		JsonData jsonData = JsonMapper.ToObject(value);
		if(value.Contains("clientAction")){
			ClientAction(jsonData);
			return;
		}
		JsonData updateUserPartsSetting = jsonData["response"]["cache"]["other_user_parts_setting"];
		UserPartsSettingHash targetUserPartsSettingHash = JsonMapper.ToObject<UserPartsSettingHash>(updateUserPartsSetting.ToJson());
		SaveDataManager.SearchFriend = targetUserPartsSettingHash;

		// The friend's parts come in the setting's detail, as the player's own do.
		SetPartsListFromDetail(SaveDataManager.SearchFriend);
		
		Debug.Log("友達検索完了");
		Destroy(LoadingPanel);
		Callback();
	}

	public void FriendResist(long friendUserId , CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "friendUserId",value = friendUserId.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("Friend/Regist",QueryString,this.JsonDeserializeFriendResist, Callback);
	}

	/// <summary>
	/// Reads user_friend and other_user_parts_setting from response.replace and appends them to
	/// UserFriendList and FriendFormation. Neither add checks for an existing entry, so registering
	/// the same friend twice leaves two entries in each list.
	/// </summary>
	public void JsonDeserializeFriendResist(string value, CallbackFunc Callback)
	{
		JsonData jsonData = JsonMapper.ToObject(value);
		JsonData updateUserFriend = jsonData["response"]["replace"]["user_friend"];
		UserFriendHash targetUserFriendHash = JsonMapper.ToObject<UserFriendHash>(updateUserFriend.ToJson());
		
		JsonData updateUserPartsSetting = jsonData["response"]["replace"]["other_user_parts_setting"];
		UserPartsSettingHash targetUserPartsSettingHash = JsonMapper.ToObject<UserPartsSettingHash>(updateUserPartsSetting.ToJson());

		SaveDataManager.UserFriendList.Add( targetUserFriendHash);

		// Filled before the add, so the stored formation already carries its parts list and combat
		// status.
		SetPartsListFromDetail(targetUserPartsSettingHash);
		
		SaveDataManager.FriendFormation.Add( targetUserPartsSettingHash );

		Debug.Log("友達登録完了");
		Destroy(LoadingPanel);
		Callback();
	}

	public void FriendRemove(long friendUserId, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "friendUserId",value = friendUserId.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("Friend/Remove",QueryString,this.JsonDeserializeFriendRemove, Callback);
	}

	/// <summary>
	/// The friend row returns under replace and is swapped in by targetUserId: every entry with
	/// that id is removed, then the returned row is added, leaving exactly one entry for that
	/// friend. The formation under delete is used only for its userId.
	/// </summary>
	public void JsonDeserializeFriendRemove(string value, CallbackFunc Callback)
	{
		JsonData jsonData = JsonMapper.ToObject(value);
		JsonData updateUserFriend = jsonData["response"]["replace"]["user_friend"];
		UserFriendHash targetUserFriendHash = JsonMapper.ToObject<UserFriendHash>(updateUserFriend.ToJson());

		JsonData deleteUserCommonFormation = jsonData["response"]["delete"]["other_user_parts_setting"];
		UserPartsSettingHash targetUserFriendFormationHash = JsonMapper.ToObject<UserPartsSettingHash>(deleteUserCommonFormation.ToJson());

		SaveDataManager.UserFriendList.RemoveAll(f => f.targetUserId == targetUserFriendHash.targetUserId);
		SaveDataManager.UserFriendList.Add(targetUserFriendHash);

		// Removes every formation whose userId matches; when none matches, the list is unchanged.
		SaveDataManager.FriendFormation.RemoveAll(f => f.userId == targetUserFriendFormationHash.userId);

		Debug.Log("友達削除完了");
		Destroy(LoadingPanel);
		Callback();
	}

	

	/// <summary>
	/// ユーザー情報取得通信開始
	/// </summary>
	/// <param name="Callback"></param>
	public void SupportList(CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("stage/SupportList",QueryString,this.JsonDeserializeSupportList, Callback);
	}

	/// <summary>
	/// Receives the reply but reads none of it; it only removes the loading panel and resumes the
	/// caller.
	/// </summary>
	public void JsonDeserializeSupportList(string value, CallbackFunc Callback)
	{
		//LitJsonのトラブルで、精査ができないのでオミット
		Debug.Log("直近ログインユーザー取得");
		Destroy(LoadingPanel);
		Callback();
	}

	/// <summary>
	/// ユーザ名変更
	/// </summary>
	/// <param name="NewName"></param>
	/// <param name="Callback"></param>
	public void NameEdit(string NewName, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// Unlike MemberRegistration, NewName is not URL-escaped before it enters the form and the
		// signature.
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "name",value = NewName});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("account/nameEdit",QueryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// ショップ購入
	/// </summary>
	/// <param name="shopId">商品のshopId</param>
	/// <param name="Callback">完了後に行うデリゲート</param>
	public void ShopBuy(int ShopId, CallbackFunc Callback)
	{
		// Uses the same userId-plus-one-id layout as Gacha, and the reply is handled by
		// DeserializeCommon.
		List<QueryParamData> queryString = new List<QueryParamData>();
		queryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		queryString.Add(new QueryParamData(){key="shopId",value = ShopId.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("shop/buy",queryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// プレゼント一覧取得
	/// </summary>
	/// <param name="Callback"></param>
	public void GetPresentList( CallbackFunc Callback)
	{
		// Any user_present rows in the reply's update block are upserted by id in
		// DeserializeUserPresent.
		List<QueryParamData> queryString = new List<QueryParamData>();
		queryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("present/list",queryString,this.DeserializeCommon,Callback);
	}

	/// <summary>
	/// プレゼント一括受け取り
	/// </summary>
	/// <param name="presentIds"></param>
	/// <param name="Callback"></param>
	public void PresentGet(long[] presentIds, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// Any user_present rows that the reply lists under delete are removed from UserPresentList
		// by DeserializeUserPresentDelete.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		for(int i=0;i<presentIds.Length;i++){
			QueryString.Add(new QueryParamData(){key = "presentIds["+i+"]", value = presentIds[i].ToString()});
		}
		JsonDeserialize("Present/Receive",QueryString,this.DeserializeCommon,Callback);
	}

	/// <summary>
	/// デイリーミッション報酬受け取り
	/// </summary>
	/// <param name="dailyMissionIds"></param>
	/// <param name="Callback"></param>
	public void GetDailyMissionReward(long[] dailyMissionIds, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// Indexed as dailyMissionIds[i], like the other id arrays; an empty array sends only
		// userId and the three common fields.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		for(int i=0; i < dailyMissionIds.Length ; i++){
			QueryString.Add(new QueryParamData(){key = "dailyMissionIds["+i+"]", value = dailyMissionIds[i].ToString()});
		}
		JsonDeserialize("mission/dailyMission",QueryString,this.DeserializeCommon,Callback);
	}

	

	/// <summary>
	/// お知らせ取得
	/// </summary>
	/// <param name="Callback"></param>
	public void GetInformation(CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("Information/Top",QueryString,this.JsonDeserializeGetInformation, Callback);
	}

	/// <summary>
	/// Merges mst_news from response.cache into the master news list by id, without the dataVer and
	/// clientAction checks. It then prunes read markers and writes the user save data.
	/// </summary>
	public void JsonDeserializeGetInformation(string value, CallbackFunc Callback)
	{
		JsonData jsonDatas = JsonMapper.ToObject(value);

		JsonData masterNews = jsonDatas["response"]["cache"]["mst_news"];

		List<MasterNewsHash> newMasterNewsList = JsonMapper.ToObject<List<MasterNewsHash>>(masterNews.ToJson());

		for(int i = 0 ; i < newMasterNewsList.Count ; i++){
			Debug.Log("お知らせマスター"+i);
			Debug.Log("id:"+newMasterNewsList[i].id);

			// Replace by id: an existing entry with the same id is removed before the new one is
			// added, so ids stay unique and updated entries move to the end of the list.
			MasterNewsHash targetMasterNews = SaveDataManager.MasterData.MasterNewsList.Find(f => f.id == newMasterNewsList[i].id);
			if(targetMasterNews != null)SaveDataManager.MasterData.MasterNewsList.Remove(targetMasterNews);
			SaveDataManager.MasterData.MasterNewsList.Add(newMasterNewsList[i]);
		}

		// Read ids of news no longer in the master are removed.
		for(int i = 0; i < SaveDataManager.USD.NewsReadIDList .Count; i++){
			// Removing at index i shifts later ids down, so i is stepped back to check the new
			// occupant. With read ids [3, 7] and news 3 gone, 3 is removed, i becomes -1, the
			// loop's ++ brings it back to 0, and 7 is checked next. Remove drops the first
			// occurrence of that value.
			if(SaveDataManager.MasterData.MasterNewsList.Find(f => f.id == SaveDataManager.USD.NewsReadIDList[i]) == null) {
				SaveDataManager.USD.NewsReadIDList.Remove(SaveDataManager.USD.NewsReadIDList[i--]);
			} 
		}
		SaveDataManager.WriteUserSaveData();

		Destroy(LoadingPanel);
		Callback();
	}

	/// <summary>
	/// マスターデータ取得通信
	/// </summary>
	public void MasterGet(CallbackFunc Callback)
	{
		//URLを切り取り
		string URL;
		// Built by hand instead of through JsonDeserialize, so the form is empty: no appVer,
		// dataVer, currentTime or authCode is sent. URLStart still gives this request the loading
		// panel and the retry dialog.
		string Action = "Master/top";
		URL = string.Format(SaveDataManager.AccessURLDomain + SaveDataManager.AccessURLFolder + Action);
		WWWForm form = new WWWForm();
		//生成〜リクエストまでの処理をコルーチンが終了した後に、渡されたデリゲートを実行する
		StartCoroutine(URLStart(URL, form, this.JsonDeserializeMasterGet, Callback));
	}

	/// <summary>
	/// Applies a master download. It stores the reply's dataVer without the reset that
	/// DeserializeCommon performs on a mismatch, then parses each mst_ table from response.update
	/// and merges it into SaveDataManager.MasterData. Finally it writes master and user data,
	/// applies response.other and resumes the caller.
	/// </summary>
	public void JsonDeserializeMasterGet(string value, CallbackFunc Callback)
	{
		//JSONをLitJsonで解析できる形に変換する
		JsonData jsonDatas = JsonMapper.ToObject(value);
		//DataVerを更新
		JsonData updateDataVer = jsonDatas["response"]["dataVer"];
		// A missing dataVer leaves the saved version unchanged. The user data is written either
		// way, before the clientAction check, so a version received alongside an error reply is
		// kept.
		if(updateDataVer != null){
			if(SaveDataManager.USD.DataVer != (string)updateDataVer){
				SaveDataManager.USD.DataVer = (string)updateDataVer;
			}
		}
		SaveDataManager.WriteUserSaveData();

		if(value.Contains("clientAction")){
			ClientAction(jsonDatas);
			return;
		}

		//マスターデータをハッシュに変換する
		JsonData mGachaJsonData = jsonDatas["response"]["update"]["mst_gacha"];
		JsonData mGachaLineupJsonData = jsonDatas["response"]["update"]["mst_gacha_lineup"];
		JsonData mMessageJsonData = jsonDatas["response"]["update"]["mst_news"];
		JsonData mBannerJsonData = jsonDatas["response"]["update"]["mst_banner"];
		JsonData mPartsJsonData = jsonDatas["response"]["update"]["mst_parts"];
		JsonData mWeaponParamJsonData = jsonDatas["response"]["update"]["mst_weapon_param"];
		JsonData mPartsLvJsonData = jsonDatas["response"]["update"]["mst_parts_lv"];
		JsonData mLvCurveJsonData = jsonDatas["response"]["update"]["mst_parts_lv_curve"];
		JsonData mRankJsonData = jsonDatas["response"]["update"]["mst_rank"];
		JsonData mMissionJsonData = jsonDatas["response"]["update"]["mst_mission"];
		JsonData mSubMissionJsonData = jsonDatas["response"]["update"]["mst_sub_mission"];
		JsonData mCharaJsonData = jsonDatas["response"]["update"]["mst_character"];
		JsonData mItemJsonData = jsonDatas["response"]["update"]["mst_item"];
		JsonData mGiftJsonData = jsonDatas["response"]["update"]["mst_gift"];
		JsonData mLoginBonusJsonData = jsonDatas["response"]["update"]["mst_login_bonus"];
		JsonData mStageReleaseJsonData = jsonDatas["response"]["update"]["mst_stage_release"];
		JsonData mDailyMissionJsonData = jsonDatas["response"]["update"]["mst_daily_mission"];
		JsonData mCombineExpJsonData = jsonDatas["response"]["update"]["mst_combine_exp"];
		JsonData mCombinePriceJsonData = jsonDatas["response"]["update"]["mst_combine_price"];
		JsonData mNgWordJsonData = jsonDatas["response"]["update"]["mst_ng_word"];
		JsonData mConstantJsonData = jsonDatas["response"]["update"]["mst_constant"];
		JsonData mBankJsonData = jsonDatas["response"]["update"]["mst_bank"];

		

		// Each table is converted by going through ToJson, so JsonMapper can map it onto a typed
		// list. The float and long importers registered in LitJsonInitial apply at this step.
		List<MasterGachaHash> newMasterGachaList = JsonMapper.ToObject<List<MasterGachaHash>>(mGachaJsonData.ToJson());
		List<MasterGachaLineupHash> newMasterGachaLineupList = JsonMapper.ToObject<List<MasterGachaLineupHash>>(mGachaLineupJsonData.ToJson());
		List<MasterNewsHash> newMasterNewsList = JsonMapper.ToObject<List<MasterNewsHash>>(mMessageJsonData.ToJson());
		List<MasterBannerHash> newMasterBannerList = JsonMapper.ToObject<List<MasterBannerHash>>(mBannerJsonData.ToJson());
		List<MasterPartsHash> newMasterPartsList = JsonMapper.ToObject<List<MasterPartsHash>>(mPartsJsonData.ToJson());
		List<MasterWeaponParamHash> newMasterWeaponParamList = JsonMapper.ToObject<List<MasterWeaponParamHash>>(mWeaponParamJsonData.ToJson());
		List<MasterPartsLvHash> newMasterPartsLvList = JsonMapper.ToObject<List<MasterPartsLvHash>>(mPartsLvJsonData.ToJson());
		List<MasterLvCurveHash> newMasterLvCurveList = JsonMapper.ToObject<List<MasterLvCurveHash>>(mLvCurveJsonData.ToJson());
		List<MasterRankHash> newMasterRankList = JsonMapper.ToObject<List<MasterRankHash>>(mRankJsonData.ToJson());
		List<MasterMissionHash> newMasterMissionList = JsonMapper.ToObject<List<MasterMissionHash>>(mMissionJsonData.ToJson());
		List<MasterSubMissionHash> newMasterSubMissionList = JsonMapper.ToObject<List<MasterSubMissionHash>>(mSubMissionJsonData.ToJson());
		List<MasterCharaHash> newMasterCharaList = JsonMapper.ToObject<List<MasterCharaHash>>(mCharaJsonData.ToJson());
		List<MasterItemHash> newMasterItemList = JsonMapper.ToObject<List<MasterItemHash>>(mItemJsonData.ToJson());
		List<MasterGiftHash> newMasterGiftList = JsonMapper.ToObject<List<MasterGiftHash>>(mGiftJsonData.ToJson());
		List<MasterLoginBonusHash> newMasterLoginBonusList = JsonMapper.ToObject<List<MasterLoginBonusHash>>(mLoginBonusJsonData.ToJson());
		List<MasterStageReleaseHash> newMasterStageReleaseList = JsonMapper.ToObject<List<MasterStageReleaseHash>>(mStageReleaseJsonData.ToJson());
		List<MasterDailyMissionHash> newMasterDailyMissionList = JsonMapper.ToObject<List<MasterDailyMissionHash>>(mDailyMissionJsonData.ToJson());
		List<MasterCombineExpHash> newMasterCombineExpList = JsonMapper.ToObject<List<MasterCombineExpHash>>(mCombineExpJsonData.ToJson());
		List<MasterCombinePriceHash> newMasterCombinePriceList = JsonMapper.ToObject<List<MasterCombinePriceHash>>(mCombinePriceJsonData.ToJson());
		List<MasterNgWordHash> newMasterNgWordList = JsonMapper.ToObject<List<MasterNgWordHash>>(mNgWordJsonData.ToJson());
		List<MasterConstantHash> newMasterConstantList = JsonMapper.ToObject<List<MasterConstantHash>>(mConstantJsonData.ToJson());
		List<MasterBankHash> newMasterBankList = JsonMapper.ToObject<List<MasterBankHash>>(mBankJsonData.ToJson());

		SaveDataManager.MasterData.Init();

		for ( int i = 0; i < newMasterGachaList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターガチャ"+i);
			Debug.Log("id:"+newMasterGachaList[i].id);

			MasterGachaHash targetMasterGacha = SaveDataManager.MasterData.MasterGachaList.Find(f => f.id == newMasterGachaList[i].id);
			if(targetMasterGacha != null)SaveDataManager.MasterData.MasterGachaList.Remove(targetMasterGacha);
			SaveDataManager.MasterData.MasterGachaList.Add(newMasterGachaList[i]);

		}
		// The gacha lineup is cleared and rebuilt from this reply alone. The other tables instead
		// go through a find, remove, add merge on their key.
		SaveDataManager.MasterData.MasterGachaLineupList.Clear();
		for ( int i = 0; i < newMasterGachaLineupList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターガチャラインナップ"+i);
			Debug.Log("id:"+newMasterGachaLineupList[i].id);

			SaveDataManager.MasterData.MasterGachaLineupList.Add(newMasterGachaLineupList[i]);

		}

		for ( int i = 0; i < newMasterNewsList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("お知らせマスター"+i);
			Debug.Log("id:"+newMasterNewsList[i].id);

			MasterNewsHash targetMasterMessage = SaveDataManager.MasterData.MasterNewsList.Find(f => f.id == newMasterNewsList[i].id);
			if(targetMasterMessage != null)SaveDataManager.MasterData.MasterNewsList.Remove(targetMasterMessage);
			SaveDataManager.MasterData.MasterNewsList.Add(newMasterNewsList[i]);

		}
		
		for ( int i = 0; i < newMasterBannerList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("バナーマスター"+i);
			Debug.Log("id:"+newMasterBannerList[i].id);

			MasterBannerHash targetMasterBanner = SaveDataManager.MasterData.MasterBannerList.Find(f => f.id == newMasterBannerList[i].id);
			if(targetMasterBanner != null)SaveDataManager.MasterData.MasterBannerList.Remove(targetMasterBanner);
			SaveDataManager.MasterData.MasterBannerList.Add(newMasterBannerList[i]);

		}


		// This is the divisor for the parts stats below: a stored minHp of 1250 becomes a
		// minHpFloat of 12.5. Using a float divisor keeps that fraction even when the stored value
		// is an integer.
		float percent = 100;

		for ( int i = 0; i < newMasterPartsList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("パーツマスター"+i);
			Debug.Log("id:"+newMasterPartsList[i].id);
			Debug.Log("name:"+newMasterPartsList[i].name);
			Debug.Log("detail:"+newMasterPartsList[i].detail);
			
			//値の100倍でデータベースに保管しているので、DBから取得したデータを100で液球して、本来のデータに戻す
			newMasterPartsList[i].minHpFloat = newMasterPartsList[i].minHp / percent;			
			newMasterPartsList[i].maxHpFloat = newMasterPartsList[i].maxHp / percent;
			newMasterPartsList[i].minEnFloat = newMasterPartsList[i].minEn / percent;
			newMasterPartsList[i].maxEnFloat = newMasterPartsList[i].maxEn / percent;
			newMasterPartsList[i].minAttackFloat = newMasterPartsList[i].minAttack / percent;
			newMasterPartsList[i].maxAttackFloat = newMasterPartsList[i].maxAttack / percent;
			newMasterPartsList[i].minArmorFloat = newMasterPartsList[i].minArmor / percent;
			newMasterPartsList[i].maxArmorFloat = newMasterPartsList[i].maxArmor / percent;
			newMasterPartsList[i].minSpeedFloat = newMasterPartsList[i].minSpeed / percent;
			newMasterPartsList[i].maxSpeedFloat = newMasterPartsList[i].maxSpeed / percent;
			newMasterPartsList[i].minRollFloat = newMasterPartsList[i].minRoll / percent;
			newMasterPartsList[i].maxRollFloat = newMasterPartsList[i].maxRoll / percent;

			MasterPartsHash targetMasterParts = SaveDataManager.MasterData.MasterPartsList.Find(f => f.id == newMasterPartsList[i].id);
			if(targetMasterParts != null)SaveDataManager.MasterData.MasterPartsList.Remove(targetMasterParts);
			SaveDataManager.MasterData.MasterPartsList.Add(newMasterPartsList[i]);
		}

		for(int i=0;i<newMasterWeaponParamList.Count;i++){
			Debug.Log("武器パラメータマスター"+i);
			Debug.Log("id:"+newMasterWeaponParamList[i].id);

			// Divided by 100 as a float, so a coolTime of 150 gives a coolTimeSec of 1.5.
			newMasterWeaponParamList[i].coolTimeSec = newMasterWeaponParamList[i].coolTime / 100f;

			MasterWeaponParamHash targetMasterWeaponParam = SaveDataManager.MasterData.MasterWeaponParamList.Find(f => f.id == newMasterWeaponParamList[i].id);
			if(targetMasterWeaponParam != null)SaveDataManager.MasterData.MasterWeaponParamList.Remove(targetMasterWeaponParam);
			SaveDataManager.MasterData.MasterWeaponParamList.Add(newMasterWeaponParamList[i]);
		}

		for(int i=0; i < newMasterPartsLvList.Count ; i++){
			//デバッグログ部
			Debug.Log("パーツレベルマスター"+i);
			Debug.Log("id:"+newMasterPartsLvList[i].id);
			Debug.Log("lv:"+newMasterPartsLvList[i].lv);

			// Part levels are keyed by id and lv together, so one part id can hold one row per
			// level.
			MasterPartsLvHash targetMasterPartsLv = SaveDataManager.MasterData.MasterPartsLvList.Find(f => f.id == newMasterPartsLvList[i].id && f.lv == newMasterPartsLvList[i].lv);
			if(targetMasterPartsLv != null)SaveDataManager.MasterData.MasterPartsLvList.Remove(targetMasterPartsLv);
			SaveDataManager.MasterData.MasterPartsLvList.Add(newMasterPartsLvList[i]);
		}

		for(int i=0; i < newMasterLvCurveList.Count ; i++ ){
			Debug.Log("Lv曲線マスター" + i);
			Debug.Log("id:" + newMasterLvCurveList[i].id);
			Debug.Log("ver:" + newMasterLvCurveList[i].ver);
			Debug.Log("lv:" + newMasterLvCurveList[i].lv);

			// Curve rows are matched on id and lv only. ver is logged but is not part of the key,
			// so two rows with the same id and lv replace each other whatever their ver.
			MasterLvCurveHash targetMasterLvCurve = SaveDataManager.MasterData.MasterLvCurveList.Find(f => f.id == newMasterLvCurveList[i].id && f.lv == newMasterLvCurveList[i].lv);
			if(targetMasterLvCurve != null)SaveDataManager.MasterData.MasterLvCurveList.Remove(targetMasterLvCurve);
			SaveDataManager.MasterData.MasterLvCurveList.Add(newMasterLvCurveList[i]);
		}



		for ( int i = 0; i < newMasterRankList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("ランクマスター"+i);
			Debug.Log("id:"+newMasterRankList[i].id);

			MasterRankHash targetMasterRank = SaveDataManager.MasterData.MasterRankList.Find(f => f.id == newMasterRankList[i].id);
			if(targetMasterRank != null)SaveDataManager.MasterData.MasterRankList.Remove(targetMasterRank);
			SaveDataManager.MasterData.MasterRankList.Add(newMasterRankList[i]);

		}

		for ( int i = 0; i < newMasterCharaList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターキャラ"+i);
			Debug.Log("id:"+newMasterCharaList[i].id);

			MasterCharaHash targetMasterChara = SaveDataManager.MasterData.MasterCharaList.Find(f => f.id == newMasterCharaList[i].id);
			if(targetMasterChara != null)SaveDataManager.MasterData.MasterCharaList.Remove(targetMasterChara);
			SaveDataManager.MasterData.MasterCharaList.Add(newMasterCharaList[i]);

		}

		// The death-blow table is built locally, not from the reply. Five entries with ids 1 to 5
		// are taken from these two parallel arrays, which must stay the same length, and merged by
		// id like the downloaded tables.
		string[] deathBlowName = new string[]{"狂花乱舞","フルディスチャージ","エクスプロージョン","黒い","白い"};
		string[] deathBlowDetail= new string[]{"ビットを展開してレーザーを発射","ホーミングミサイル","周囲の敵を一掃","ブラック","ホワイト"};
		for(int i=0; i < 5 ; i++){
			MasterDeathBlowHash deathBlow =  new MasterDeathBlowHash();
			deathBlow.id = i+1;
			deathBlow.name = deathBlowName[i];
			deathBlow.detail = deathBlowDetail[i];
			MasterDeathBlowHash targetMaterDeathBlow = SaveDataManager.MasterData.MasterDeathBlowList.Find(f => f.id == deathBlow.id);
			if(targetMaterDeathBlow != null)SaveDataManager.MasterData.MasterDeathBlowList.Remove(targetMaterDeathBlow);
			SaveDataManager.MasterData.MasterDeathBlowList.Add(deathBlow);
		}

		for ( int i = 0; i < newMasterMissionList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("ミッションマスタ"+i);
			Debug.Log("id:"+newMasterMissionList[i].id);

			// These mission fields arrive as JSON array text and are parsed into int arrays, or
			// into ClearRewardHash entries for clearReward; an empty string leaves the parsed
			// field unset. For example, a condStarValue of "[1,3]" becomes {1, 3}.
			if(newMasterMissionList[i].condSubMissionIds != string.Empty){
				newMasterMissionList[i].condSubMissionIdIntValues = JsonMapper.ToObject<List<int>>( newMasterMissionList[i].condSubMissionIds ).ToArray();
			}
			if(newMasterMissionList[i].condStarValue != string.Empty){
				newMasterMissionList[i].condStarValueIntValues = JsonMapper.ToObject<List<int>>( newMasterMissionList[i].condStarValue ).ToArray();
			}
			if(newMasterMissionList[i].starRewardIds != string.Empty){
				newMasterMissionList[i].starRewardIdIntValues = JsonMapper.ToObject<List<int>>( newMasterMissionList[i].starRewardIds ).ToArray();
			}
			if(newMasterMissionList[i].clearReward != string.Empty){
				newMasterMissionList[i].clearRewardData = JsonMapper.ToObject<List<ClearRewardHash>>( newMasterMissionList[i].clearReward ).ToArray();
			}

			MasterMissionHash targetMasterMission = SaveDataManager.MasterData.MasterMissionList.Find(f => f.id == newMasterMissionList[i].id);
			if(targetMasterMission != null)SaveDataManager.MasterData.MasterMissionList.Remove(targetMasterMission);
			SaveDataManager.MasterData.MasterMissionList.Add(newMasterMissionList[i]);

		}

		for ( int i = 0; i < newMasterSubMissionList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("サブミッションマスタ"+i);
			Debug.Log("id:"+newMasterSubMissionList[i].id);

			MasterSubMissionHash targetMasterSubMission = SaveDataManager.MasterData.MasterSubMissionList.Find(f => f.id == newMasterSubMissionList[i].id);
			if(targetMasterSubMission != null)SaveDataManager.MasterData.MasterSubMissionList.Remove(targetMasterSubMission);
			SaveDataManager.MasterData.MasterSubMissionList.Add(newMasterSubMissionList[i]);

		}

		for ( int i = 0; i < newMasterItemList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターアイテム"+i);
			Debug.Log("id:"+newMasterItemList[i].id);

			MasterItemHash targetMasterItem = SaveDataManager.MasterData.MasterItemList.Find(f => f.id == newMasterItemList[i].id);
			if(targetMasterItem != null)SaveDataManager.MasterData.MasterItemList.Remove(targetMasterItem);
			SaveDataManager.MasterData.MasterItemList.Add(newMasterItemList[i]);

		}

		for ( int i = 0; i < newMasterGiftList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターギフト"+i);
			Debug.Log("id:"+newMasterGiftList[i].id);

			MasterGiftHash targetMasterGift = SaveDataManager.MasterData.MasterGiftList.Find(f => f.id == newMasterGiftList[i].id);
			if(targetMasterGift != null)SaveDataManager.MasterData.MasterGiftList.Remove(targetMasterGift);
			SaveDataManager.MasterData.MasterGiftList.Add(newMasterGiftList[i]);

		}

		for ( int i = 0; i < newMasterLoginBonusList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターログインボーナス"+i);
			Debug.Log("id:"+newMasterLoginBonusList[i].id);

			MasterLoginBonusHash targetMasterLoginBonus = SaveDataManager.MasterData.MasterLoginBonusList.Find(f => f.id == newMasterLoginBonusList[i].id);
			if(targetMasterLoginBonus != null)SaveDataManager.MasterData.MasterLoginBonusList.Remove(targetMasterLoginBonus);
			SaveDataManager.MasterData.MasterLoginBonusList.Add(newMasterLoginBonusList[i]);

		}

		for ( int i = 0; i < newMasterStageReleaseList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターステージ解放"+i);
			Debug.Log("id:"+newMasterStageReleaseList[i].id);

			// Stage-release rows are keyed by id and stageId together.
			MasterStageReleaseHash targetMasterStageRelease = SaveDataManager.MasterData.MasterStageRelease.Find(f => f.id == newMasterStageReleaseList[i].id && f.stageId == newMasterStageReleaseList[i].stageId);
			if(targetMasterStageRelease != null)SaveDataManager.MasterData.MasterStageRelease.Remove(targetMasterStageRelease);
			SaveDataManager.MasterData.MasterStageRelease.Add(newMasterStageReleaseList[i]);

		}

		for ( int i = 0; i < newMasterDailyMissionList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスターデイリーミッション"+i);
			Debug.Log("id:"+newMasterDailyMissionList[i].id);

			MasterDailyMissionHash targetMasterDailyMission = SaveDataManager.MasterData.MasterDailyMission.Find(f => f.id == newMasterDailyMissionList[i].id);
			if(targetMasterDailyMission != null)SaveDataManager.MasterData.MasterDailyMission.Remove(targetMasterDailyMission);
			SaveDataManager.MasterData.MasterDailyMission.Add(newMasterDailyMissionList[i]);

		}

		for( int i=0; i < newMasterCombineExpList.Count ; i++ )
		{
			//デバッグログ部
			Debug.Log("マスター合成経験値" + i);
			Debug.Log("id:" + newMasterCombineExpList[i].id);

			// Combine experience rows are keyed by id and baseLv; the combine price rows below use
			// the same pair.
			MasterCombineExpHash targetMasterCombineExp = SaveDataManager.MasterData.MasterCombineExpList.Find(f => f.id == newMasterCombineExpList[i].id && f.baseLv == newMasterCombineExpList[i].baseLv);
			if(targetMasterCombineExp != null) SaveDataManager.MasterData.MasterCombineExpList.Remove(targetMasterCombineExp);
			SaveDataManager.MasterData.MasterCombineExpList.Add(newMasterCombineExpList[i]);
		}

		for(int i=0; i < newMasterCombinePriceList.Count ; i++)
		{
			//デバッグログ部
			Debug.Log("マスター合成消費額" + i);
			Debug.Log("id:" + newMasterCombinePriceList[i].id);

			MasterCombinePriceHash targetMasterCombinePrice = SaveDataManager.MasterData.MasterCombinePriceList.Find(f => f.id == newMasterCombinePriceList[i].id && f.baseLv == newMasterCombinePriceList[i].baseLv);
			if(targetMasterCombinePrice != null) SaveDataManager.MasterData.MasterCombinePriceList.Remove(targetMasterCombinePrice);
			SaveDataManager.MasterData.MasterCombinePriceList.Add(newMasterCombinePriceList[i]);
		}

		for( int i=0; i < newMasterNgWordList.Count ; i++)
		{
			Debug.Log("NGワード:" + newMasterNgWordList[i].word);

			// NG words have no id and are matched by the word text itself.
			MasterNgWordHash tagetMasterNgWord = SaveDataManager.MasterData.MasterNgWordList.Find(f => f.word == newMasterNgWordList[i].word);
			if(tagetMasterNgWord != null) SaveDataManager.MasterData.MasterNgWordList.Remove(tagetMasterNgWord);
			SaveDataManager.MasterData.MasterNgWordList.Add(newMasterNgWordList[i]);
		}

		for( int i=0; i < newMasterConstantList.Count ; i++)
		{
			Debug.Log("定数:" + newMasterConstantList[i].name +"："+ newMasterConstantList[i].value);

			// Constants are matched by name, so a reply row replaces the constant with the same
			// name.
			MasterConstantHash targetMasterConstant = SaveDataManager.MasterData.MasterConstantList.Find(f => f.name == newMasterConstantList[i].name);
			if(targetMasterConstant != null) SaveDataManager.MasterData.MasterConstantList.Remove(targetMasterConstant);
			SaveDataManager.MasterData.MasterConstantList.Add(newMasterConstantList[i]);
		}

		for( int i=0; i < newMasterBankList.Count ; i++)
		{
			Debug.Log("バンクID:" + newMasterBankList[i].id);

			MasterBankHash targetMasterBank = SaveDataManager.MasterData.MasterBankList.Find(f => f.id == newMasterBankList[i].id);
			if(targetMasterBank != null) SaveDataManager.MasterData.MasterBankList.Remove(targetMasterBank);
			SaveDataManager.MasterData.MasterBankList.Add(newMasterBankList[i]);
		}

		// This is the same read-marker pruning as in JsonDeserializeGetInformation. It runs after
		// news is merged, so only ids missing from the final master list are dropped.
		for(int i = 0; i < SaveDataManager.USD.NewsReadIDList .Count; i++){
			if(SaveDataManager.MasterData.MasterNewsList.Find(f => f.id == SaveDataManager.USD.NewsReadIDList[i]) == null) {
				SaveDataManager.USD.NewsReadIDList.Remove(SaveDataManager.USD.NewsReadIDList[i--]);
			}
		}

		// Master data and user data are both written before response.other is applied and before
		// the callback runs.
		SaveDataManager.WriteMasterData();

		SaveDataManager.WriteUserSaveData();

		// Applied unconditionally here, unlike in DeserializeCommon, so the reward fields that
		// DeserializeOther resets go back to -1 and an empty array after every master download.
		DeserializeOther(jsonDatas["response"]["other"]);

		Destroy(LoadingPanel);
		Callback();
	}

	/// <summary>
	/// ミッション開始
	/// </summary>
	/// <param name="Callback"></param>
	public void StartMission(int missionId, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// missionId is sent as decimal text alongside userId, and the reply is handled by
		// DeserializeCommon.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "missionId", value = missionId.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("mission/start",QueryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// ミッション終了
	/// </summary>
	/// <param name="missionId"></param>
	/// <param name="result"></param>
	/// <param name="Callback"></param>
	public void EndMission(int missionId, int repairNum, int result, long[] partsSettingIds, int bestTime, int bestScore, int[] clearStarIds , CallbackFunc Callback)
	{
		// Parts, best time, best score and clear stars are sent only when result is 1; for any
		// other result, partsSettingIds and clearStarIds are never read. With result 1 and
		// partsSettingIds {11, 12}, the form gets partsSettingIds[0]=11 and partsSettingIds[1]=12.
		List<QueryParamData> QueryString = new List<QueryParamData>();
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "missionId",value = missionId.ToString()});
		QueryString.Add(new QueryParamData(){key = "repairNum",value = repairNum.ToString()});
		QueryString.Add(new QueryParamData(){key = "result",value = result.ToString()});

		if(result == 1)
		{
			for(int i = 0; i < partsSettingIds.Length; i++)
			{
				QueryString.Add(new QueryParamData(){key = "partsSettingIds["+i.ToString()+"]", value = partsSettingIds[i].ToString()});
			}
			QueryString.Add(new QueryParamData(){key = "bestTime", value = bestTime.ToString()});
			QueryString.Add(new QueryParamData(){key = "bestScore", value = bestScore.ToString()});
			for(int i = 0; i < clearStarIds.Length ; i++)
			{
				QueryString.Add(new QueryParamData(){key = "clearStarIds["+i.ToString()+"]", value = clearStarIds[i].ToString()});
			}
		}

		JsonDeserialize("mission/result",QueryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// ストーリー終了処理
	/// </summary>
	/// <param name="missionId"></param>
	/// <param name="result"></param>
	/// <param name="Callback"></param>
	public void EndStory(int missionId, int result, CallbackFunc Callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// Posts to the same mission/result action as EndMission, but with only userId, missionId
		// and result.
		QueryString.Add(new QueryParamData(){key = "userId", value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "missionId",value = missionId.ToString()});
		QueryString.Add(new QueryParamData(){key = "result",value = result.ToString()});
		JsonDeserialize("mission/result",QueryString,this.DeserializeCommon, Callback);
	}

	/// <summary>
	/// アイテム使用通信
	/// </summary>
	/// <param name="itemId"></param>
	/// <param name="Callback"></param>
	public void UseItem(long itemId, CallbackFunc callback)
	{
		//通信文字列を生成
		List<QueryParamData> QueryString = new List<QueryParamData>();
		// Any user_item rows in the reply's update block are upserted by itemId in
		// DeserializeUserItem.
		QueryString.Add(new QueryParamData(){key = "userId",value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){key = "itemId",value = itemId.ToString()});
		//通信処理をデリゲートし、通信処理終了後に、内容部の処理を実行する
		JsonDeserialize("item/use",QueryString,this.DeserializeCommon,callback);
	}

	/// <summary>
	/// JSON解析処理
	/// </summary>
	/// <param name="value">通信で取得したjson値</param>
	/// <param name="Callback">処理が完了した後に、渡されたデリゲートを実行する</param>
	public void DeserializeCommon(string value, CallbackFunc Callback)
	{
		// The default reply handler for most requests. It works in a fixed order: data-version
		// check, save, clientAction check, then the update, delete, replace and other blocks, and
		// finally panel removal and the callback.
		Debug.Log(value);

		//JSONをLitJsonで解析できる形に変換する
		JsonData jsonDatas = JsonMapper.ToObject(value);

		JsonData updateDataVer = jsonDatas["response"]["dataVer"];
		// When the reply carries a different dataVer, the new value is stored, the saved master
		// data is removed and the player is sent to the title. The return below skips everything
		// after it, so the loading panel is left in place and the callback is not invoked.
		if(updateDataVer != null){
			if(SaveDataManager.USD.DataVer != (string)updateDataVer){
				SaveDataManager.USD.DataVer = (string)updateDataVer;
				//アプリケーションをリセットすると、起動時のデータが保管されてしまうので、ここでマスターデータを削除しておく
				SaveDataManager.RemoveMasterData();
				
				MessageDialog.ShowDialogReturnToTitle("データバージョンエラー","データバージョンが更新されたためタイトルに戻ります。",GameObject.FindGameObjectsWithTag("Canvas")[0].GetComponent<Canvas>());
				return; //強制的に返すことで、以降のデータ格納処理が走らないようにする
				}
		}

		// The user data is saved on every path that reaches this point, including replies that
		// turn out to be errors.
		SaveDataManager.WriteUserSaveData();

		// The test is a substring search of the raw text, so any reply containing clientAction
		// anywhere goes to ClientAction, which destroys the panel. The callback is not invoked on
		// this path.
		if(value.Contains("clientAction"))
		{
			ClientAction(jsonDatas);
			return;
		}

		JsonData updateJsonDatas = jsonDatas["response"]["update"];
		JsonData deleteJsonDatas = jsonDatas["response"]["delete"];
		JsonData replaceJsonDatas = jsonDatas["response"]["replace"];
		JsonData otherJsonDatas = jsonDatas["response"]["other"];

		// Each block is processed only when it has entries, in the order update, delete, replace,
		// other. An update and a delete of the same row in one reply therefore ends with the row
		// deleted.
		if(updateJsonDatas.Count != 0)
		{
			DeserializeUserData(updateJsonDatas);
		}
		if(deleteJsonDatas.Count != 0)
		{
			DeserializeDelete(deleteJsonDatas);
		}
		if(replaceJsonDatas.Count != 0)
		{
			DeserializeReplace(replaceJsonDatas);
		}
		if(otherJsonDatas.Count != 0)
		{
			DeserializeOther(otherJsonDatas);
		}

		Destroy(LoadingPanel);
		Callback();
	}
	

	/// <summary>
	/// クライアントアクションのエラーアクション展開
	/// </summary>
	/// <param name="hash"></param>
	public void ClientAction(JsonData hash)
	{
		
		// The error object is read from response.update.error. Its clientAction value selects the
		// handling below, and its title and message are shown in the dialogs.
		JsonData errorJsonData = hash["response"]["update"]["error"];
		ErrorHash error = JsonMapper.ToObject<ErrorHash>(errorJsonData.ToJson());
		
		Debug.Log(error.message);
		Destroy(LoadingPanel);
		Canvas canvas = GameObject.FindGameObjectsWithTag("Canvas")[0].GetComponent<Canvas>();
		// Values other than 1, 10, 20, 30 and 40 get only the log line and the panel removal
		// above.
		switch(error.clientAction)
		{
			//タイトルへ戻る
			case 1://初期化+しなければ使えないメッセージが表示された場合
				MessageDialog.ShowDialogReturnToTitle(error.title, error.message ,canvas);
				SaveDataManager.RemoveMasterData();
			break;

			//メッセージ表示のみ
			case 10:
				MessageDialog.ShowDialog(error.title, error.message ,canvas);
			break;

			//次の戦闘へ　または　ホームへ
			case 20:
				// Handled here exactly the same as case 10.
				MessageDialog.ShowDialog(error.title, error.message ,canvas);
			break;

			//強制的にストアへ（停止は続く）
			case 30:
				(Instantiate(Resources.Load("Prefabs/Common/UpdatePopup")) as GameObject).transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
			break;

			//サーバー切り替え
			case 40:
				MessageDialog.ShowDialogReturnToTitle("接続先切り替え","通信の接続先を切り替えるためタイトルに戻ります。",canvas);
				//正規表現でURLを切り替え
				string pattern = @"^(?<header>.+?)(\://)(?<domain>.+?)(\/)(?<folder>.+?)(\/)";
				string headerUrl = Regex.Match(error.message , pattern).Groups["header"].Value;
				string domainUrl = Regex.Match(error.message , pattern).Groups["domain"].Value;
				string folderUrl = Regex.Match(error.message , pattern).Groups["folder"].Value;

				SaveDataManager.AccessURLDomain = headerUrl +"://"+ domainUrl + "/" ;
				SaveDataManager.AccessURLFolder = folderUrl + "/";
			break;
		}
	}

	/// <summary>
	/// Dispatches each key of response.update to its handler. Keys not listed in the switch are
	/// ignored.
	/// </summary>
	public void DeserializeUserData(JsonData update){
		foreach (string jd in update.Keys) {
			switch (jd){
				case "user":
					DeserializeUser(update[jd]);
					break;
				case "user_login":
					DeserializeUserLogin(update[jd]);
					break;
				case "user_game":
					DeserializeUserGame(update[jd]);
					break;
				case "user_present":
					DeserializeUserPresent(update[jd]);
					break;
				case "user_parts_setting":
					DeserializeUserPartsSetting(update[jd]);
					break;
				case "user_mission":
					DeserializeUserMission(update[jd]);
					break;
				case "user_parts":
					DeserializeUserParts(update[jd]);
					break;
				case "user_item":
					DeserializeUserItem(update[jd]);
					break;
				case "user_gacha":
					DeserializeUserGacha(update[jd]);
					break;
			}
		}
	}

	/// <summary>
	/// Only user_present and user_parts can be deleted through this path; other keys are ignored.
	/// </summary>
	public void DeserializeDelete(JsonData delete)
	{
		foreach (string jd in delete.Keys) {
			switch (jd){
				case "user_present":
					DeserializeUserPresentDelete(delete[jd]);
					break;
				case "user_parts":
					DeserializeUserPartsDelete(delete[jd]);
					break;
			}
		}
	}

	/// <summary>
	/// Only user_continue is handled under replace here; the friend handlers read their own replace
	/// entries directly.
	/// </summary>
	public void DeserializeReplace(JsonData replace)
	{
		foreach (string jd in replace.Keys) {
			switch(jd){
				case "user_continue":
				DeserializeUserContinueReplace(replace[jd]);
				break;
			}
		}
	}

	public void DeserializeOther( JsonData other)
	{
		// The reward values are reset before reading, so a non-empty other block without them
		// leaves -1 and an empty array. DeserializeCommon calls this only when the block is
		// non-empty, so an empty block leaves the previous values in place.
		SaveDataManager.ClearRewardId = -1;
		SaveDataManager.CompleteRewardId = -1;
		SaveDataManager.StarRewardIds = new int[0];

		foreach (string jd in other.Keys){
			switch(jd){
				case "seqLoginBonusGiftId":
					// Only the presence of seqLoginBonusGiftId matters; its value is not read.
					SaveDataManager.USD.LoginBonusCheck = true;
				break;
				case "clearRewardId":
					SaveDataManager.ClearRewardId = (int)other[jd];
				break;
				case "starRewardIds":
					SaveDataManager.StarRewardIds = JsonMapper.ToObject<int[]>(other[jd].ToJson());
				break;
				case "completeRewardId":
					SaveDataManager.CompleteRewardId = (int)other[jd];
				break;
				case "serverTime":
					// ServerTime is recorded together with the whole seconds since startup at the
					// moment it arrived: a realtimeSinceStartup of 12.8 stores 12.
					SaveDataManager.ServerTime = (int)other[jd];
					SaveDataManager.StartupTime = (int)UnityEngine.Time.realtimeSinceStartup;           
				break;
				case "MAX_EN":
					SaveDataManager.USD.MaxEn = (int)other[jd];
					// MaxEn and EnRecoveryTime sit in USD, so each is written to the save as soon
					// as it is read.
					SaveDataManager.WriteUserSaveData();
				break;
				case "EN_RECOVER_TIME":
					SaveDataManager.USD.EnRecoveryTime = (int)other[jd];
					SaveDataManager.WriteUserSaveData();
				break;
			}
		}
	}

	/// <summary>
	/// The replace payload is a single object and overwrites SaveDataManager.UserContinue as a
	/// whole.
	/// </summary>
	private void DeserializeUserContinueReplace(JsonData replace){
		UserContinueHash targetUserContinueHash = JsonMapper.ToObject<UserContinueHash>(replace.ToJson());
		SaveDataManager.UserContinue = targetUserContinueHash;
	}


	private void DeserializeUserPresentDelete(JsonData delete){
		
		// A single row serializes as an object and several rows as an array, so the first
		// character of the text decides between one hash and a list; both cases then go through
		// the same loop. The user part, present, mission, setting, item and gacha handlers below
		// use the same check.
		string deleteString = delete.ToJson();
		List<UserPresentHash> userPresentList = new List<UserPresentHash>();
		if(!deleteString.StartsWith("[")){
			userPresentList.Add(JsonMapper.ToObject<UserPresentHash>(deleteString));
		} else {
			userPresentList = JsonMapper.ToObject<List<UserPresentHash>>(deleteString);
		}

		foreach(UserPresentHash hash in userPresentList){
			// Only the id is used to find the present, and a row with no local match is skipped.
			UserPresentHash targetUserPresentHash = SaveDataManager.UserPresentList.Find(f => f.id == hash.id);
			if(targetUserPresentHash != null) SaveDataManager.UserPresentList.Remove(targetUserPresentHash);
		}
	}

	/// <summary>
		/// パーツ削除
		/// </summary>
		/// <remarks>主キーであるuser_parts_idに限り、なせか配列として格納されてしまうため、
		/// 分ける必要がなくなるよう前処理を挟む。
		/// </remarks>		

	private void DeserializeUserPartsDelete(JsonData delete){
		
		string deleteString = delete.ToJson();
		List<UserPartsHash> userPartsList = new List<UserPartsHash>();
		if(!deleteString.StartsWith("[")){
			userPartsList.Add(JsonMapper.ToObject<UserPartsHash>(deleteString));
		} else {
			userPartsList = JsonMapper.ToObject<List<UserPartsHash>>(deleteString);
		}

		foreach(UserPartsHash hash in userPartsList)
		{
			// For a core part, the character look created for it in DeserializeUserParts is
			// removed and the save is written. The part itself is then dropped from UserPartsList;
			// ids with no local match are skipped.
			UserPartsHash target = SaveDataManager.UserPartsList.Find(f => f.id == hash.id);
			if(target != null)
			{
				if(MasterAccessor.GetPartsMaster(target.partsId).type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
				{
					UserCharaHash uch = SaveDataManager.USD.UserCharaList.Find(f => f.userPartsId == target.id);
					if(uch != null)
					{
						SaveDataManager.USD.UserCharaList.Remove(uch);
						SaveDataManager.WriteUserSaveData();
					}
				}
				SaveDataManager.UserPartsList.Remove(target);
			}
		}
	}

	/// <summary>
	/// プレゼント更新
	/// </summary>
	/// <param name="update"></param>
	private void DeserializeUserPresent(JsonData update){
		
		string updateString = update.ToJson();
		List<UserPresentHash> userPresentList = new List<UserPresentHash>();
		if(!updateString.StartsWith("[")){
			userPresentList.Add(JsonMapper.ToObject<UserPresentHash>(updateString));
		} else {
			userPresentList = JsonMapper.ToObject<List<UserPresentHash>>(updateString);
		}

		// Each present is upserted by id, so a re-sent row replaces the local one instead of
		// duplicating it.
		foreach(UserPresentHash hash in userPresentList){
			UserPresentHash targetUserPresentHash = SaveDataManager.UserPresentList.Find(f => f.id == hash.id);
			if(targetUserPresentHash != null) SaveDataManager.UserPresentList.Remove(targetUserPresentHash);
			SaveDataManager.UserPresentList.Add(hash);
		}
	}

		/// <summary>
		/// パーツ更新
		/// </summary>
		/// <remarks>主キーであるuser_parts_idに限り、なせか配列として格納されてしまうため、
		/// 分ける必要がなくなるよう前処理を挟む。
		/// </remarks>		

	private void DeserializeUserParts(JsonData update){
		
		string updateString = update.ToJson();
		List<UserPartsHash> userPartsList = new List<UserPartsHash>();
		if(!updateString.StartsWith("[")){
			userPartsList.Add(JsonMapper.ToObject<UserPartsHash>(updateString));
		} else {
			userPartsList = JsonMapper.ToObject<List<UserPartsHash>>(updateString);
		}

		foreach(UserPartsHash hash in userPartsList){
			// Upserted by user part id, so a reply row for a part already owned replaces it.
			UserPartsHash targetUserPartsHash = SaveDataManager.UserPartsList.Find(f => f.id == hash.id);
			if(targetUserPartsHash != null) SaveDataManager.UserPartsList.Remove(targetUserPartsHash);
			SaveDataManager.UserPartsList.Add(hash);
			MasterPartsHash mp = MasterAccessor.GetPartsMaster(hash.partsId);

			// A core part with no look yet gets one copied from its character master: the hairId,
			// costumeId, hairBangsId, accessoryId, nakedId and faceId. A look that already exists
			// for that user part is left untouched.
			if(mp.type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID)
			{
				UserCharaHash uch = SaveDataManager.USD.UserCharaList.Find(f => f.userPartsId == hash.id);
				if(uch == null)
				{
					MasterCharaHash mc = MasterAccessor.GetCharaMaster(mp.characterId);
					UserCharaHash ouch = new UserCharaHash();
					ouch.userPartsId = hash.id;
					ouch.hairId = mc.hairId;
					ouch.costumeId = mc.costumeId;
					ouch.hairBangsId = mc.hairBangsId;
					ouch.accessoryId = mc.accessoryId;
					ouch.nakedId = mc.nakedId;
					ouch.faceId = mc.faceId;
					SaveDataManager.USD.UserCharaList.Add(ouch);
					SaveDataManager.WriteUserSaveData();
				}
			}

			// List<int>.Find returns 0 when nothing matches, so 0 here means this master part id
			// has not been recorded yet, and it is added once.
			int id = SaveDataManager.USD.AcquiredPartsList.Find(f => f == hash.partsId);
			if(id == 0){
				SaveDataManager.USD.AcquiredPartsList.Add(hash.partsId);
				SaveDataManager.WriteUserSaveData();
			}
		}

		// UpdatePartsList is called on every saved setting and on the main setting only after the
		// loop, so each call sees all the merged rows.
		foreach(UserPartsSettingHash hash in SaveDataManager.USD.UserPartsSettingAll ){
			hash.UpdatePartsList();
		}
		SaveDataManager.UserPartsSettingMain.UpdatePartsList();
	}

	/// <summary>
	/// ミッション更新
	/// </summary>
	/// <param name="update"></param>
	private void DeserializeUserMission(JsonData update){
		
		string updateString = update.ToJson();
		List<UserMissionHash> userMissionList = new List<UserMissionHash>();
		if(!updateString.StartsWith("[")){
			userMissionList.Add(JsonMapper.ToObject<UserMissionHash>(updateString));
		} else {
			userMissionList = JsonMapper.ToObject<List<UserMissionHash>>(updateString);
		}

		foreach(UserMissionHash hash in userMissionList){
			// Missions are keyed by stageId, not by mission id. The clearStarIds and
			// clearRewardIds strings are JSON arrays parsed into int arrays before the row is
			// stored; for example, "[2,3]" becomes {2, 3}.
			UserMissionHash targetUserMissionHash = SaveDataManager.UserMissionList.Find(f => f.stageId == hash.stageId);
			if(targetUserMissionHash != null) SaveDataManager.UserMissionList.Remove(targetUserMissionHash);

			hash.clearStarIdIntValues = JsonMapper.ToObject<int[]>( hash.clearStarIds );
			hash.clearRewardIdIntValues = JsonMapper.ToObject<int[]>( hash.clearRewardIds );
			
			SaveDataManager.UserMissionList.Add(hash);
		}
	}

	/// <summary>
	/// パーツ配置更新
	/// </summary>
	/// <param name="update"></param>
	private void DeserializeUserPartsSetting(JsonData update){
		
		string updateString = update.ToJson();
		List<UserPartsSettingHash> userPartsSettingList = new List<UserPartsSettingHash>();
		if(!updateString.StartsWith("[")){
			userPartsSettingList.Add(JsonMapper.ToObject<UserPartsSettingHash>(updateString));
		} else {
			userPartsSettingList = JsonMapper.ToObject<List<UserPartsSettingHash>>(updateString);
		}

		// Each incoming setting becomes UserPartsSettingMain in turn, so when there are several
		// rows the last one is the main setting. Each is stored in UserPartsSettingAll in place of
		// the entry with the same core part id, or added when none matches, and the save is
		// written once per row.
		foreach(UserPartsSettingHash updateHash in userPartsSettingList){
			
			// Runs first so the hash has its parts list and combat status before it is made the
			// main setting and stored.
			SetPartsListFromDetail(updateHash);

			SaveDataManager.UserPartsSettingMain = updateHash;

			//サブ設定なのか、メイン設定なのか判断が付かないので、パーツコアの存在をゲームIDで判別し、ゲームIDに合致しないデータを削除する
			UserPartsSettingHash targetUserPartsSettingHash = SaveDataManager.USD.UserPartsSettingAll.Find(f => f.GetCoreParts().id
				== updateHash.GetCoreParts().id);

			if(targetUserPartsSettingHash != null)SaveDataManager.USD.UserPartsSettingAll.Remove(targetUserPartsSettingHash);
			SaveDataManager.USD.UserPartsSettingAll.Add(updateHash);
			SaveDataManager.WriteUserSaveData();
			
		}

	}

	/// <summary>
	/// Fills the setting's parts list and combat status from the parts recorded in its detail.
	/// </summary>
	private void SetPartsListFromDetail(UserPartsSettingHash updateHash){
		// A fresh list and CombatStatus are created on each call, so calling this again on the
		// same hash does not append duplicate parts.
		updateHash.partsList = new List<UserPartsHash>();
		updateHash.combatStatus = new CombatStatus();
		
		//記録されているパーツリストをユーザパーツIDリストに格納する
		List<UserPartsHash> partsSettingToPartsList = JsonMapper.ToObject<List<UserPartsHash>>( updateHash.detail );

		// detail holds JSON array text of user part rows. Each parsed row is copied into partsList
		// in order before SetCombatStatus is called.
		for(int i=0; i < partsSettingToPartsList.Count;i++)
		{
			updateHash.partsList.Add( partsSettingToPartsList[i] );
		}

		updateHash.SetCombatStatus();
	}

	private void DeserializeUserGame(JsonData update){
		// friendCode is also copied into USD and written to the save, alongside
		// SaveDataManager.UserGame.
		UserGameHash targetUserGameHash = JsonMapper.ToObject<UserGameHash>(update.ToJson());
		SaveDataManager.UserGame = targetUserGameHash;
		SaveDataManager.USD.friendCode = targetUserGameHash.friendCode;
		SaveDataManager.WriteUserSaveData();
	}

	private void DeserializeUser(JsonData update){
		// Replaces the whole saved user, including the id and secretKey that JsonDeserialize uses
		// for every later request.
		UserHash targetUserHash = JsonMapper.ToObject<UserHash>(update.ToJson());
		SaveDataManager.USD.User = targetUserHash;
		SaveDataManager.WriteUserSaveData();
	}

	private void DeserializeUserLogin(JsonData update){
		UserLoginHash targetUserLoginHash = JsonMapper.ToObject<UserLoginHash>(update.ToJson());
		// UserLogin is stored in SaveDataManager, but no save file is written here.
		SaveDataManager.UserLogin = targetUserLoginHash;
	}

	private void DeserializeUserItem(JsonData update){
		
		string updateString = update.ToJson();
		List<UserItemHash> userItemList = new List<UserItemHash>();
		if(!updateString.StartsWith("[")){
			userItemList.Add(JsonMapper.ToObject<UserItemHash>(updateString));
		} else {
			userItemList = JsonMapper.ToObject<List<UserItemHash>>(updateString);
		}

		foreach(UserItemHash hash in userItemList){
			// Items are keyed by itemId, so a reply row replaces the existing row for that item.
			UserItemHash targetUserItemHash = SaveDataManager.UserItemList.Find(f => f.itemId == hash.itemId);
			if(targetUserItemHash != null) SaveDataManager.UserItemList.Remove(targetUserItemHash);
			SaveDataManager.UserItemList.Add(hash);
		}
	}

	private void DeserializeUserGacha(JsonData update){
		
		string updateString = update.ToJson();
		List<UserGachaHash> userGachaList = new List<UserGachaHash>();
		if(!updateString.StartsWith("[")){
			userGachaList.Add(JsonMapper.ToObject<UserGachaHash>(updateString));
		} else {
			userGachaList = JsonMapper.ToObject<List<UserGachaHash>>(updateString);
		}

		foreach(UserGachaHash hash in userGachaList){
			// Gacha rows are keyed by gachaId, so a reply row replaces the existing row for that
			// gacha.
			UserGachaHash targetUserGachaHash = SaveDataManager.UserGachaList.Find(f => f.gachaId == hash.gachaId);
			if(targetUserGachaHash != null) SaveDataManager.UserGachaList.Remove(targetUserGachaHash);

			SaveDataManager.UserGachaList.Add(hash);
		}
	}

	/// <summary>
	/// Reports a condition and stack trace through URLStartOnBackground with no deserializer and no
	/// callback: nothing is shown, nothing is retried and the reply is dropped. The request is
	/// still signed like any other, so USD.User must already be set.
	/// </summary>
	public void SendExceptionLog(string condition, string stackTrace){

		List<QueryParamData> QueryString = new List<QueryParamData>();
		QueryString.Add(new QueryParamData(){ key = "userId" , value = SaveDataManager.USD.User.id.ToString()});
		QueryString.Add(new QueryParamData(){ key = "condition" , value = condition});
		QueryString.Add(new QueryParamData(){ key = "stackTrace" , value = stackTrace});
		
		JsonDeserialize("logging/exception",QueryString,null,null,URLStartOnBackground);
	}

	/// <summary>
	/// 通信パラメータ
	/// </summary>
	public class QueryParamData
	{
		/// <summary>
		/// Form field name; it is also the sort key and the name written into the signature string.
		/// </summary>
		public string key;
		/// <summary>
		/// Field text, sent as given; null is sent as the text null.
		/// </summary>
		public string value;
	}
}
}
