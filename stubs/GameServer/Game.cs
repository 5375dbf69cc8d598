// Stand-in for the game's server: the answer to each action of Common/JsonResponse.cs, computed from
// the request, the master data (data/master.json) and each player's in-memory state, which starts
// from data/players.json. It does only what the client needs to show each result.
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A wrong or missing parameter or a refused request: answered with the clientAction error body.</summary>
	sealed class ClientError : Exception
	{
		public readonly int ClientAction;
		public readonly string Title;

		public ClientError(string message, int clientAction = 10, string title = "エラー") : base(message)
		{
			ClientAction = clientAction;
			Title = title;
		}
	}

	sealed class Game
	{
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		const string CodeLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

		readonly JsonObject master;
		readonly JsonObject newPlayer;
		readonly Dictionary<long, JsonObject> users = new Dictionary<long, JsonObject>();
		readonly Random random = new Random();

		// The request being answered: its form, the response body and the player it is about.
		Dictionary<string, string> form;
		string action;
		int port;
		JsonObject res;
		JsonObject me;

		public Game(string dataDir)
		{
			master = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "master.json"))).AsObject();
			var players = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "players.json")));
			newPlayer = players["newPlayer"].AsObject();
			foreach (var u in players["users"].AsArray())
				// A player may hold a transfer code issued earlier (continueKey, continuePass).
				NewUser(N(u, "id"), (string)u["name"], (string)u["friendCode"], u["parts"], u["formation"])["user_continue"] = u["user_continue"]?.DeepClone();
		}

		/// <summary>The JSON text answering action, shaped as JsonResponse's deserializers read it.</summary>
		public string Answer(string action, Dictionary<string, string> form, int port = 0)
		{
			lock (users)
			{
				this.form = form;
				this.action = action;
				this.port = port;
				me = null;
				// A client without master data sends an empty dataVer; there is nothing to compare then.
				string dataVer = action == "Master/top" || Get("dataVer") != "" ? (string)master["dataVer"] : null;
				res = Body(dataVer, new JsonObject(), new JsonObject { ["serverTime"] = Now });
				try
				{
					Do(action);
					if (me != null)
						res["update"]["user_game"] = me["user_game"].DeepClone();
				}
				catch (Exception e)
				{
					var error = e as ClientError ?? new ClientError("サーバーエラー: " + e.Message);
					res = Body(dataVer, new JsonObject { ["error"] = new JsonObject { ["title"] = error.Title, ["message"] = error.Message, ["clientAction"] = error.ClientAction } }, new JsonObject());
				}
				return new JsonObject { ["response"] = res }.ToJsonString(Json);
			}
		}

		static JsonObject Body(string dataVer, JsonObject update, JsonObject other)
		{
			return new JsonObject { ["dataVer"] = dataVer, ["update"] = update, ["delete"] = new JsonObject(), ["replace"] = new JsonObject(), ["other"] = other };
		}

		void Do(string action)
		{
			switch (action)
			{
				case "Server_Status/top": ServerStatus(); break;
				case "Master/top":
					foreach (var table in master)
						if (table.Key.StartsWith("mst_"))
							res["update"][table.Key] = table.Value.DeepClone();
					break;
				case "account/regist": Regist(); break;
				case "login/top": Login(); break;
				case "account/nameEdit": Me(); me["user_game"]["name"] = Str("name"); break;
				case "User_Machine/edit": EditFormation(); break;
				case "User_Machine/UpdateStatus":
					Me();
					var part = Part(Num("basePartsId"));
					Num("no");
					part["status"] = Num("status");
					Put("user_parts", part);
					break;
				case "Shop/SellParts": SellParts(); break;
				case "user_Machine/combine": Combine(); break;
				case "user_Machine/Evo": Evolve(); break;
				case "gacha/draw": Draw(); break;
				case "Item/RecoverEnByRareMetal":
					Me();
					Pay(1, N(Must(Rows("mst_constant").FirstOrDefault(r => (string)r["name"] == "EN_RECOVER_RARE_METAL"), "定数"), "value"));
					me["user_game"]["en"] = Now;
					break;
				case "item/use": UseItem(); break;
				case "purcase_bank/top": PurchaseBank(); break;
				case "shop/buy": ShopBuy(); break;
				case "continue/Publish":
					Me();
					var code = new string(Enumerable.Range(0, 10).Select(i => CodeLetters[random.Next(CodeLetters.Length)]).ToArray());
					me["user_continue"] = new JsonObject { ["userId"] = UserId, ["continueKey"] = code, ["continuePass"] = Str("continuePass"), ["createdAt"] = Now, ["updatedAt"] = Now };
					res["replace"]["user_continue"] = me["user_continue"].DeepClone();
					break;
				case "continue/Execute":
					string key = Str("continueKey"), pass = Str("continuePass");
					me = users.Values.FirstOrDefault(u => u["user_continue"] is JsonObject c && (string)c["continueKey"] == key && (string)c["continuePass"] == pass)
						?? throw new ClientError("引継ぎコードかパスワードが違います。");
					res["update"]["user"] = me["user"].DeepClone();
					break;
				case "Friend/Search":
					string friendCode = Get("friendCode");
					var found = users.Values.FirstOrDefault(u => (string)u["user_game"]["friendCode"] == friendCode);
					// Not found (an empty code too) is a setting of userId 0, which the client shows as such.
					res["cache"] = new JsonObject { ["other_user_parts_setting"] = found != null ? Setting(found) : new JsonObject { ["id"] = 0, ["name"] = "", ["userId"] = 0, ["detail"] = "[]" } };
					break;
				case "Friend/Regist":
				case "Friend/Remove":
					Me();
					var friend = users.GetValueOrDefault(Num("friendUserId"));
					if (friend == null || friend == me)
						throw new ClientError("ユーザーが見つかりません。");
					res["replace"]["user_friend"] = Link(N(friend["user"], "id"), action == "Friend/Regist" ? 1 : 0);
					res[action == "Friend/Regist" ? "replace" : "delete"]["other_user_parts_setting"] = Setting(friend);
					break;
				case "stage/SupportList": Me(); break;
				case "present/list": Me(); res["update"]["user_present"] = me["user_present"].DeepClone(); break;
				case "Present/Receive":
					Me();
					foreach (var present in Nums("presentIds").Select(Present).ToList())
					{
						Credit(N(present, "type"), N(present, "objectId"), N(present, "num"));
						me["user_present"].AsArray().Remove(present);
						Delete("user_present", N(present, "id"));
					}
					break;
				case "mission/dailyMission":
					Me();
					// A daily mission pays once a day: each id keeps the day it was received.
					string today = Day();
					var dailies = Nums("dailyMissionIds").Select(id => Must(Row("mst_daily_mission", id), "デイリーミッション")).ToList();
					if (dailies.Any(d => (string)me["daily"][N(d, "id").ToString()] == today))
						throw new ClientError("本日は受け取り済みのミッションです。");
					foreach (var daily in dailies)
					{
						me["daily"][N(daily, "id").ToString()] = today;
						Gift(N(daily, "giftId"));
					}
					break;
				case "Information/Top": res["cache"] = new JsonObject { ["mst_news"] = master["mst_news"].DeepClone() }; break;
				case "mission/start": StartMission(); break;
				case "mission/result": MissionResult(); break;
				case "logging/exception": Console.WriteLine("client exception: " + Get("condition") + "\n" + Get("stackTrace")); break;
				default: throw new ClientError("不明なアクションです: " + action);
			}
		}

		void ServerStatus()
		{
			var maintenance = master["maintenance"];
			if (N(maintenance, "startedAt") <= Now && Now < N(maintenance, "endedAt"))
				throw new ClientError((string)maintenance["message"], 1, "メンテナンス");
			// As VersionCheck, only a newer major version requires the update.
			if (Get("appVer") != "" && Major(Get("appVer")) < Major((string)master["appVer"]))
				throw new ClientError("新しいバージョンがあります。", 30, "アップデート");
			// A build newer than the live one is under store review (VersionCheck.applyFlag) and is sent to the review
			// server's address; here that is this same server on 127.0.0.1, the port the request came in on.
			if (Get("appVer") != "" && Version.Parse(Get("appVer")) > Version.Parse((string)master["appVer"]))
				throw new ClientError("http://127.0.0.1:" + port + "/app/", 40, "接続先切り替え");
		}

		static int Major(string version)
		{
			return int.TryParse(version.Split('.')[0], out int major) ? major : 0;
		}

		void Regist()
		{
			// The client escapes the name before sending it.
			string name = WebUtility.UrlDecode(Str("name"));
			long id = 1;
			while (users.ContainsKey(id))
				id++;
			NewUser(id, name, (100000 + id).ToString(), newPlayer["parts"], newPlayer["formation"]);
			SendAll();
		}

		void Login()
		{
			Me();
			var login = me["user_login"];
			string today = Day();
			if ((string)me["lastLogin"] != today)
			{
				// The bonus calendar holds 20 consecutive days, then starts again.
				long day = (string)me["lastLogin"] == Day(-1) ? N(login, "seqCnt") % 20 + 1 : 1;
				login["seqCnt"] = day;
				login["totalCnt"] = N(login, "totalCnt") + 1;
				login["updatedAt"] = Now;
				me["lastLogin"] = today;
				var bonus = Rows("mst_login_bonus").FirstOrDefault(r => N(r, "type") == 1 && N(r, "value") == day);
				if (bonus != null)
				{
					var gift = Must(Row("mst_gift", N(bonus, "giftId")), "報酬");
					AddPresent(N(gift, "type"), N(gift, "objectId"), N(gift, "num"), (string)bonus["message"]);
					res["other"]["seqLoginBonusGiftId"] = N(bonus, "giftId");
				}
			}
			SendAll();
		}

		/// <summary>The player's whole state, as registration and login hand it over.</summary>
		void SendAll()
		{
			var update = res["update"];
			update["user"] = me["user"].DeepClone();
			update["user_login"] = me["user_login"].DeepClone();
			foreach (var table in new[] { "user_parts", "user_mission", "user_present", "user_item", "user_gacha" })
				update[table] = me[table].DeepClone();
			update["user_parts_setting"] = new JsonArray(Setting(me));
			res["other"]["MAX_EN"] = N(master, "MAX_EN");
			res["other"]["EN_RECOVER_TIME"] = N(master, "EN_RECOVER_TIME");
		}

		void EditFormation()
		{
			Me();
			if (Num("id") != N(me["setting"], "id"))
				throw new ClientError("編成が見つかりません。");
			var ids = Nums("userPartsIds");
			if (!ids.Any(id => N(PartMaster(Part(id)), "type") == 1))
				throw new ClientError("コアのない編成は登録できません。");
			me["setting"]["partsIds"] = new JsonArray(ids.Select(id => (JsonNode)id).ToArray());
			res["update"]["user_parts_setting"] = new JsonArray(Setting(me));
		}

		void SellParts()
		{
			Me();
			var parts = Nums("userPartsIds").Select(Part).ToList();
			if (parts.Any(InFormation))
				throw new ClientError("編成中のパーツは売却できません。");
			foreach (var part in parts)
			{
				Add(me["user_game"], "normalMetal", N(PartMaster(part), "sellValue"));
				RemovePart(part);
			}
		}

		void Combine()
		{
			Me();
			var basePart = Part(Num("basePartsId"));
			var materials = Nums("materialPartsIds").Select(Part).ToList();
			if (materials.Contains(basePart) || materials.Any(InFormation))
				throw new ClientError("素材にできないパーツが含まれています。");
			long exp = 0, price = 0;
			foreach (var material in materials)
			{
				exp += ByLv("mst_combine_exp", N(PartMaster(material), "combineExpId"), N(material, "lv"));
				price += ByLv("mst_combine_price", N(PartMaster(material), "combinePriceId"), N(material, "lv"));
			}
			Pay(3, price);
			foreach (var material in materials)
				RemovePart(material);
			AddExp(basePart, exp);
		}

		void Evolve()
		{
			Me();
			var basePart = Part(Num("basePartsId"));
			var material = Part(Num("materialPartsId"));
			var mp = PartMaster(basePart);
			if (material == basePart || InFormation(material) || N(material, "partsId") != N(basePart, "partsId") || N(material, "lv") != N(basePart, "lv")
				|| N(basePart, "lv") < N(Row("mst_rank", N(mp, "rankId")), "maxLv") || N(mp, "nextPartsId") == 0)
				throw new ClientError("このパーツは進化できません。");
			RemovePart(material);
			basePart["partsId"] = N(mp, "nextPartsId");
			basePart["lv"] = 1;
			basePart["exp"] = 0;
			basePart["updatedAt"] = Now;
			Put("user_parts", basePart);
		}

		void Draw()
		{
			Me();
			var gacha = Must(Row("mst_gacha", Num("gachaId")), "ガチャ");
			var lineup = Rows("mst_gacha_lineup").Where(r => N(r, "id") == N(gacha, "gachaLineupId")).ToList();
			long total = lineup.Sum(r => N(r, "probability"));
			if (total <= 0)
				throw new ClientError("ガチャの中身がありません。");
			Pay(N(gacha, "payType"), N(gacha, "price"));
			for (long i = 0; i < N(gacha, "num"); i++)
			{
				long pick = random.NextInt64(total);
				var drawn = lineup.First(r => (pick -= N(r, "probability")) < 0);
				Credit(N(drawn, "type"), N(drawn, "objectId"), 1);
			}
			var userGacha = Rows(me["user_gacha"]).FirstOrDefault(g => N(g, "gachaId") == N(gacha, "id"));
			if (userGacha == null)
				me["user_gacha"].AsArray().Add(userGacha = new JsonObject { ["userId"] = UserId, ["gachaId"] = N(gacha, "id"), ["drawNum"] = 0, ["createdAt"] = Now });
			Add(userGacha, "drawNum", 1);
			userGacha["updatedAt"] = Now;
			Put("user_gacha", userGacha);
		}

		void UseItem()
		{
			Me();
			var item = Item(Num("itemId"));
			if (N(item, "num") <= 0)
				throw new ClientError("アイテムを持っていません。");
			Add(item, "num", -1);
			Put("user_item", item);
			// Item type 1 refills EN.
			if (N(Row("mst_item", N(item, "itemId")), "type") == 1)
				me["user_game"]["en"] = Now;
		}

		void PurchaseBank()
		{
			Me();
			// The store's signature has to come with the purchase data.
			Str("sig");
			string productId;
			try
			{
				productId = (string)JsonNode.Parse(Str("data"))["productId"];
			}
			catch (JsonException)
			{
				throw new ClientError("購入データが正しくありません。");
			}
			var bank = Must(Rows("mst_bank").FirstOrDefault(r => (string)r["googleShopId"] == productId || (string)r["appleShopId"] == productId), "商品");
			Add(me["user_game"], "chargeRareMetal", N(bank, "chargeRareMetal"));
			Add(me["user_game"], "freeRareMetal", N(bank, "freeRareMetal"));
		}

		void ShopBuy()
		{
			Me();
			var shop = Must(Row("mst_shop", Num("shopId")), "商品");
			// Type 1 is a warship level: value more part slots, up to level 5 as the warship popup shows.
			if (N(shop, "type") != 1 || N(me["user_game"], "adjustPartsNum") / N(shop, "value") + 1 >= 5)
				throw new ClientError("これ以上購入できません。");
			Pay(N(shop, "payType"), N(shop, "payValue"));
			Add(me["user_game"], "adjustPartsNum", N(shop, "value"));
		}

		void StartMission()
		{
			Me();
			var mission = Must(Row("mst_mission", Num("missionId")), "ミッション");
			// user_game.en is the time EN is full again; each missing point takes EN_RECOVER_TIME seconds.
			long max = N(master, "MAX_EN"), step = N(master, "EN_RECOVER_TIME"), now = Now;
			long full = Math.Max(N(me["user_game"], "en"), now);
			long en = max - (full - now + step - 1) / step + N(me["user_game"], "overflowEn");
			if (en < N(mission, "ap"))
				throw new ClientError("ENが足りません。");
			me["user_game"]["en"] = full + N(mission, "ap") * step;
		}

		void MissionResult()
		{
			Me();
			var mission = Must(Row("mst_mission", Num("missionId")), "ミッション");
			// Revivals cost rare metal; a story's end sends no repairNum.
			if (Get("repairNum") != "" && Num("repairNum") > 0)
				Pay(1, Num("repairNum"));
			if (Num("result") != 1)
				return;

			var userMission = Rows(me["user_mission"]).FirstOrDefault(m => N(m, "stageId") == N(mission, "id"));
			if (userMission == null)
				me["user_mission"].AsArray().Add(userMission = new JsonObject { ["userId"] = UserId, ["stageId"] = N(mission, "id"), ["clearNum"] = 0, ["bestTime"] = 0, ["highScore"] = 0, ["clearStarIds"] = "[]", ["clearRewardIds"] = "[]", ["createdAt"] = Now });
			bool firstClear = N(userMission, "clearNum") == 0;
			Add(userMission, "clearNum", 1);
			if (Get("bestTime") != "")
			{
				userMission["bestTime"] = firstClear ? Num("bestTime") : Math.Min(N(userMission, "bestTime"), Num("bestTime"));
				userMission["highScore"] = Math.Max(N(userMission, "highScore"), Num("bestScore"));
			}

			// Stars are slot indexes 0 to 2; each new one gives that slot's star reward, and the third the complete reward.
			var stars = Ids(userMission, "clearStarIds");
			var starRewards = Ids(mission, "starRewardIds");
			var newRewards = new JsonArray();
			foreach (long star in Nums("clearStarIds", false))
			{
				if (star < 0 || star >= starRewards.Count)
					throw new ClientError("clearStarIds が正しくありません。");
				if (stars.Contains(star))
					continue;
				stars.Add(star);
				if (starRewards[(int)star] != 0)
					Gift(starRewards[(int)star]);
				newRewards.Add(starRewards[(int)star]);
			}
			if (newRewards.Count > 0 && stars.Count >= 3 && N(mission, "completeRewardId") != 0)
			{
				Gift(N(mission, "completeRewardId"));
				res["other"]["completeRewardId"] = N(mission, "completeRewardId");
			}
			res["other"]["starRewardIds"] = newRewards;
			userMission["clearStarIds"] = "[" + string.Join(",", stars) + "]";

			// The clear reward is the first one not yet received (the first again once all are).
			var clearRewards = JsonNode.Parse((string)mission["clearReward"]).AsArray();
			if (clearRewards.Count > 0)
			{
				var received = Ids(userMission, "clearRewardIds");
				int slot = Enumerable.Range(0, clearRewards.Count).FirstOrDefault(i => !received.Contains(i));
				Gift(N(clearRewards[slot], "rewardId"));
				if (!received.Contains(slot))
					received.Add(slot);
				userMission["clearRewardIds"] = "[" + string.Join(",", received) + "]";
				res["other"]["clearRewardId"] = N(clearRewards[slot], "rewardId");
			}
			userMission["updatedAt"] = Now;
			Put("user_mission", userMission);

			// The parts that flew gain the mission's experience.
			foreach (long id in Nums("partsSettingIds", false))
				AddExp(Part(id), N(mission, "clearExp") + N(mission, "bonusExp"));
		}

		// ---- the player's state ----

		JsonObject NewUser(long id, string name, string friendCode, JsonNode parts, JsonNode formation)
		{
			long now = Now;
			me = users[id] = new JsonObject
			{
				["user"] = new JsonObject { ["id"] = id, ["secretKey"] = Guid.NewGuid().ToString("N"), ["userAgent"] = "", ["isDel"] = 0, ["createdAt"] = now, ["updatedAt"] = now },
				["user_game"] = newPlayer["user_game"].DeepClone(),
				["user_login"] = new JsonObject { ["userId"] = id, ["totalCnt"] = 0, ["seqCnt"] = 0, ["createdAt"] = now, ["updatedAt"] = now },
				["user_parts"] = new JsonArray(),
				["user_mission"] = new JsonArray(),
				["user_present"] = new JsonArray(),
				["user_item"] = new JsonArray(),
				["user_gacha"] = new JsonArray(),
				["user_friend"] = new JsonArray(),
				["setting"] = new JsonObject { ["id"] = 1, ["partsIds"] = formation.DeepClone() },
				["nextId"] = 1,
				["lastLogin"] = "",
				["daily"] = new JsonObject(),
			};
			var game = me["user_game"];
			game["userId"] = id;
			game["name"] = name;
			game["friendCode"] = friendCode;
			game["createdAt"] = now;
			game["updatedAt"] = now;
			foreach (var partsId in parts.AsArray())
				NewPart(N(partsId));
			foreach (var item in newPlayer["items"].AsArray())
				Add(Item(N(item, "itemId")), "num", N(item, "num"));
			foreach (var present in newPlayer["presents"].AsArray())
				AddPresent(N(present, "type"), N(present, "objectId"), N(present, "num"), (string)present["message"]);
			return me;
		}

		/// <summary>The player named by userId; one this server has not met yet (e.g. after a restart) starts as a new player.</summary>
		void Me()
		{
			long id = Num("userId");
			if (id <= 0)
				throw new ClientError("userId が正しくありません。");
			me = users.GetValueOrDefault(id);
			if (me == null)
			{
				// The player's key is not known here, so the first request is trusted.
				NewUser(id, "ななし", (100000 + id).ToString(), newPlayer["parts"], newPlayer["formation"]);
				return;
			}
			// The client signs "/" + action, "&key=value" for each sorted field and ":" + the player's secret key
			// (a field sent as "null" was signed empty), as the SHA-256 hex digest in authCode.
			string signed = "/" + action + string.Concat(form.Where(f => f.Key != "authCode").OrderBy(f => f.Key, StringComparer.CurrentCulture)
				.Select(f => "&" + f.Key + "=" + (f.Value == "null" ? "" : f.Value))) + ":" + (string)me["user"]["secretKey"];
			if (Get("authCode") != Convert.ToHexStringLower(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(signed))))
				throw new ClientError("認証に失敗しました。");
		}

		long UserId => N(me["user"], "id");

		long NextId()
		{
			long id = N(me, "nextId");
			me["nextId"] = id + 1;
			return id;
		}

		JsonObject NewPart(long partsId)
		{
			Must(Row("mst_parts", partsId), "パーツ");
			var part = new JsonObject { ["id"] = NextId(), ["userId"] = UserId, ["partsId"] = partsId, ["lv"] = 1, ["exp"] = 0, ["skillId"] = 0, ["status"] = 0, ["createdAt"] = Now, ["updatedAt"] = Now };
			me["user_parts"].AsArray().Add(part);
			return part;
		}

		JsonObject Part(long id)
		{
			return Rows(me["user_parts"]).FirstOrDefault(p => N(p, "id") == id) ?? throw new ClientError("パーツが見つかりません。");
		}

		JsonObject PartMaster(JsonObject part)
		{
			return Row("mst_parts", N(part, "partsId"));
		}

		bool InFormation(JsonObject part)
		{
			return me["setting"]["partsIds"].AsArray().Any(id => N(id) == N(part, "id"));
		}

		void RemovePart(JsonObject part)
		{
			me["user_parts"].AsArray().Remove(part);
			Delete("user_parts", N(part, "id"));
		}

		/// <summary>Adds experience; the level follows as MasterAccessor.GetPartsLv reads it, up to the rank's max level.</summary>
		void AddExp(JsonObject part, long exp)
		{
			Add(part, "exp", exp);
			var mp = PartMaster(part);
			var levels = Rows("mst_parts_lv").Where(r => N(r, "id") == N(mp, "lvId")).ToList();
			var above = levels.Where(r => N(r, "exp") > N(part, "exp")).ToList();
			long lv = above.Count > 0 ? above.Min(r => N(r, "lv")) : levels.Max(r => N(r, "lv")) + 1;
			part["lv"] = Math.Min(lv, N(Row("mst_rank", N(mp, "rankId")), "maxLv"));
			part["updatedAt"] = Now;
			Put("user_parts", part);
		}

		/// <summary>The formation as user_parts_setting: its parts, as they are now, in detail.</summary>
		static JsonObject Setting(JsonObject user)
		{
			var parts = user["setting"]["partsIds"].AsArray().Select(id => Rows(user["user_parts"]).FirstOrDefault(p => N(p, "id") == N(id))).Where(p => p != null);
			return new JsonObject
			{
				["id"] = N(user["setting"], "id"),
				["name"] = (string)user["user_game"]["name"],
				["userId"] = N(user["user"], "id"),
				["detail"] = new JsonArray(parts.Select(p => p.DeepClone()).ToArray()).ToJsonString(Json),
			};
		}

		JsonObject Item(long itemId)
		{
			Must(Row("mst_item", itemId), "アイテム");
			var item = Rows(me["user_item"]).FirstOrDefault(i => N(i, "itemId") == itemId);
			if (item == null)
				me["user_item"].AsArray().Add(item = new JsonObject { ["userId"] = UserId, ["itemId"] = itemId, ["num"] = 0 });
			return item;
		}

		JsonObject Present(long id)
		{
			return Rows(me["user_present"]).FirstOrDefault(p => N(p, "id") == id) ?? throw new ClientError("プレゼントが見つかりません。");
		}

		void AddPresent(long type, long objectId, long num, string message)
		{
			me["user_present"].AsArray().Add(new JsonObject { ["id"] = NextId(), ["userId"] = UserId, ["type"] = type, ["objectId"] = objectId, ["num"] = num, ["message"] = message, ["isUnlimited"] = 1, ["createdAt"] = Now, ["updatedAt"] = Now });
		}

		JsonObject Link(long targetUserId, int status)
		{
			var link = Rows(me["user_friend"]).FirstOrDefault(f => N(f, "targetUserId") == targetUserId);
			if (link == null)
				me["user_friend"].AsArray().Add(link = new JsonObject { ["userId"] = UserId, ["targetUserId"] = targetUserId, ["createdAt"] = Now });
			link["status"] = status;
			link["updatedAt"] = Now;
			return link.DeepClone().AsObject();
		}

		void Gift(long giftId)
		{
			var gift = Must(Row("mst_gift", giftId), "報酬");
			Credit(N(gift, "type"), N(gift, "objectId"), N(gift, "num"));
		}

		/// <summary>Gives num of a gift type: 1 metal, 2 rare metal (charged), 3 parts, 4 rare metal (free), 5 items.</summary>
		void Credit(long type, long objectId, long num)
		{
			switch (type)
			{
				case 1: Add(me["user_game"], "normalMetal", num); break;
				case 2: Add(me["user_game"], "chargeRareMetal", num); break;
				case 3:
					for (long i = 0; i < num; i++)
						Put("user_parts", NewPart(objectId));
					break;
				case 4: Add(me["user_game"], "freeRareMetal", num); break;
				case 5:
					var item = Item(objectId);
					Add(item, "num", num);
					Put("user_item", item);
					break;
				default: throw new ClientError("不明な報酬です。");
			}
		}

		/// <summary>Pays price: payType 3 in metal, otherwise in rare metal, the free part first.</summary>
		void Pay(long payType, long price)
		{
			var game = me["user_game"];
			if (payType == 3)
			{
				if (N(game, "normalMetal") < price)
					throw new ClientError("メタルが足りません。");
				Add(game, "normalMetal", -price);
				return;
			}
			long free = N(game, "freeRareMetal"), charge = N(game, "chargeRareMetal");
			if (free + charge < price)
				throw new ClientError("レアメタルが足りません。");
			game["freeRareMetal"] = free - Math.Min(free, price);
			game["chargeRareMetal"] = charge - (price - Math.Min(free, price));
		}

		// ---- the response ----

		/// <summary>Adds a copy of row, as it is now, to update[table].</summary>
		void Put(string table, JsonObject row)
		{
			if (res["update"][table] == null)
				res["update"][table] = new JsonArray();
			res["update"][table].AsArray().Add(row.DeepClone());
		}

		void Delete(string table, long id)
		{
			if (res["delete"][table] == null)
				res["delete"][table] = new JsonArray();
			res["delete"][table].AsArray().Add(new JsonObject { ["id"] = id });
		}

		// ---- the request ----

		string Get(string key)
		{
			return form.TryGetValue(key, out string value) ? value : "";
		}

		string Str(string key)
		{
			string value = Get(key);
			if (value == "")
				throw new ClientError(key + " がありません。");
			return value;
		}

		long Num(string key)
		{
			if (!long.TryParse(Str(key), out long value))
				throw new ClientError(key + " が正しくありません。");
			return value;
		}

		/// <summary>The values sent as key[0], key[1], ...</summary>
		List<long> Nums(string key, bool required = true)
		{
			var list = new List<long>();
			for (int i = 0; form.ContainsKey(key + "[" + i + "]"); i++)
				list.Add(Num(key + "[" + i + "]"));
			if ((required && list.Count == 0) || list.Distinct().Count() != list.Count)
				throw new ClientError(key + " が正しくありません。");
			return list;
		}

		// ---- JSON and master data ----

		static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		// The day, as the login bonus and the daily missions keep it: today, or that many days from it.
		static string Day(int offset = 0) => DateTime.Now.AddDays(offset).ToString("yyyy-MM-dd");

		static long N(JsonNode node, string key)
		{
			return N(node[key]);
		}

		static long N(JsonNode node)
		{
			var value = node.AsValue();
			return value.TryGetValue(out long l) ? l : value.TryGetValue(out int i) ? i : (long)value.GetValue<double>();
		}

		static void Add(JsonNode node, string key, long amount)
		{
			node[key] = N(node, key) + amount;
		}

		static List<long> Ids(JsonNode row, string key)
		{
			return JsonNode.Parse((string)row[key]).AsArray().Select(N).ToList();
		}

		static IEnumerable<JsonObject> Rows(JsonNode array)
		{
			return array.AsArray().Select(r => r.AsObject());
		}

		IEnumerable<JsonObject> Rows(string table)
		{
			return Rows(master[table]);
		}

		JsonObject Row(string table, long id)
		{
			return Rows(table).FirstOrDefault(r => N(r, "id") == id);
		}

		long ByLv(string table, long id, long lv)
		{
			return N(Must(Rows(table).FirstOrDefault(r => N(r, "id") == id && N(r, "baseLv") == lv), table), "value");
		}

		static JsonObject Must(JsonObject row, string what)
		{
			return row ?? throw new ClientError(what + "が見つかりません。");
		}
	}
}
