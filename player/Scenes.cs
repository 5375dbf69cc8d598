using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common;
using UnityEngine;

/// <summary>
/// What Unity's scene files would hold: for each scene, its root objects (name, tag, components) and the
/// inspector values the scripts need. Every other serialized field of a Unity object type is a placeholder.
/// </summary>
public static class Scenes
{
	public class Root
	{
		public string Name, Tag;
		public Type[] Components;
		public Action<GameObject> Setup;
	}

	static Root R(string name, string tag, params Type[] components) { return new Root { Name = name, Tag = tag, Components = components }; }
	static Root S(string name, Action<GameObject> setup, params Type[] components) { return new Root { Name = name, Components = components, Setup = setup }; }

	// Objects that every scene holds; the ones that live across scenes keep their first copy.
	static readonly Root[] Common =
	{
		// The dialogs that a request's answer opens in any scene do their job with their button (BtnAll): the return to the
		// title (TapBtnTitle) and the update popup (TapBtnUpdate).
		new Root { Name = "SceneloadManager", Tag = "SceneloadManager", Components = new[] { typeof(SceneloadManager) }, Setup = go =>
		{
			foreach (GameObject dialog in new[] { "Prefabs/Common/ErrorDialogTitle", "Prefabs/Common/UpdatePopup" }.Select(Resources.Load<GameObject>))
				if (dialog.GetComponents<BtnAll>().Length == 0) dialog.AddComponent<BtnAll>();
		} },
		S("SoundManager", go =>
		{
			// The title's own sounds are set in the inspector; the asset loading appends the rest.
			SoundManager sound = go.GetComponent<SoundManager>();
			sound.BGM.Add(new AudioClip { name = "BGM0" });
			sound.SE.AddRange(new[] { "SE0", "SE1", "SE2" }.Select(n => new AudioClip { name = n }));
		}, typeof(SoundManager)),
	};

	// The menu scenes' header and menu buttons (back, home and the other scenes); the contact panel they open is a prefab.
	internal static readonly Root Buttons = S("BtnAll", go => Prefab<BtnAll>(go, "ContactUsPanel"), typeof(BtnAll));

	public static readonly Dictionary<string, Root[]> Table = new Dictionary<string, Root[]>
	{
		["Title"] = new[]
		{
			S("TitleManager", go =>
			{
				// The agreement and cache panels start hidden (the cache one carries its yes/no buttons); the contact panel is a prefab.
				Title.TitleManager title = go.GetComponent<Title.TitleManager>();
				title.FirstAgreementPanel.SetActive(false);
				title.CacheClearPanelObj.SetActive(false);
				title.CacheClearPanelObj.AddComponent<Title.ClearCachePanel>();
				UnityEngine.Object.Destroy(title.ContactUsPanel);
				title.ContactUsPanel = Engine.Placeholder("ContactUsPanel", true);
				// The skip's name popup (Prefabs/Common/NamePopup) registers the player: it carries BtnNameRegistration, not the story's NamePopup,
				// and the same NG word message.
				GameObject popup = Resources.Load<GameObject>("Prefabs/Common/NamePopup");
				foreach (Story.NamePopup story in popup.GetComponents<Story.NamePopup>())
				{
					UnityEngine.Object.Destroy(story);
					popup.GetComponent<BtnNameRegistration>().NgWordText.text = "使えない言葉が含まれています";	// a placeholder adds the components it is asked for
					popup.GetComponent<JsonResponse>();
				}
			}, typeof(Title.TitleManager), typeof(JsonResponse)),
			// It sends the error log through the JsonResponse beside it, so the log goes on after the title is left.
			new Root { Name = "ExceptionManager", Tag = "ExceptionManager", Components = new[] { typeof(ExceptionManager), typeof(JsonResponse) },
				Setup = go => Set<ExceptionManager>(go, "JsonResponse", go.GetComponent<JsonResponse>()) },
		},
		// The loader object lives on after loading; the title looks for it by this name.
		["AssetLoading"] = new[]
		{
			S("AssetLorder", go =>
			{
				Set<AssetBundleLoad>(go, "bundleName", new[] { "airframe", "attribute", "banner", "chara", "config", "deathblow", "gachaimage", "hangaricon", "itemicon", "partsicon", "serif", "serificon", "sound", "stage", "story" });
				go.GetComponent<AssetBundleLoad>().ErrorPopup.gameObject.SetActive(false);
			}, typeof(AssetManager), typeof(AssetBundleLoad), typeof(JsonResponse)),
		},
		["Battle"] = BattleScene.Roots,
		["Result"] = ResultScene.Roots,
		["AreaMap"] = MissionScenes.AreaMap,
		["BattleFormation"] = MissionScenes.Formation,
		["Sortie"] = MissionScenes.Sortie,
		// The rows, windows and popups that the scripts instantiate are prefabs; the ones that refer to themselves
		// (MyPrefab) get their own copy on Instantiate. The tabs show sprite 1 on the open tab. BtnAll: the menu buttons.
		["PresentBox"] = new[]
		{
			S("PresentBoxManager", go =>
			{
				GameObject item = Prefab<PresentBox.PresentBoxManager>(go, "PresentItem");
				Set<PresentBox.PresentItem>(item, "MyPrefab", item);
				Prefab<PresentBox.PresentBoxManager>(go, "PartsOverPopup");
				Set<PresentBox.PresentBoxManager>(go, "BtnTab", new[] { "BtnTabPresent", "BtnTabLog" }.Select(n => Engine.Placeholder(n, false, go.transform, typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>()).ToArray());
				Set<PresentBox.PresentBoxManager>(go, "BtnSprite", new[] { new Sprite { name = "TabOff" }, new Sprite { name = "TabOn" } });
			}, typeof(PresentBox.PresentBoxManager), typeof(JsonResponse)),
			Buttons,
		},
		["FriendAndRecord"] = new[]
		{
			S("FriendAndRecordManager", go =>
			{
				var manager = go.GetComponent<FriendAndRecord.FriendAndRecordManager>();
				Sprite[] tabs = { new Sprite { name = "TabOff" }, new Sprite { name = "TabOn" } };
				Set<FriendAndRecord.FriendAndRecordManager>(go, "BtnSprite", tabs);
				manager.BtnTabFriend.image.sprite = tabs[1];
				manager.BtnTabSearch.image.sprite = tabs[0];
				manager.ArrowSearch.gameObject.SetActive(false);
				GameObject window = Prefab<FriendAndRecord.FriendAndRecordManager>(go, "FriendWindow"), search = Prefab<FriendAndRecord.FriendAndRecordManager>(go, "SearchWindow");
				GameObject detail = Prefab<FriendAndRecord.FriendWindow>(window, "FriendItem").GetComponent<FriendAndRecord.FriendItem>().FriendDetailPopup;
				Engine.FillPlaceholders(detail.GetComponent<FriendAndRecord.FriendDetailPopup>());
				Set<FriendAndRecord.FriendDetailPopup>(detail, "MyPrefab", detail);
				GameObject follow = Prefab<FriendAndRecord.SearchWindow>(search, "FriendSearchFollowPopup", typeof(FriendAndRecord.FollowPopup));
				Set<FriendAndRecord.FollowPopup>(follow, "MyPrefab", follow);
			}, typeof(FriendAndRecord.FriendAndRecordManager)),
			Buttons,
		},
		// The day's mission manager lives on across scenes (the result counts battle wins on it).
		["DailyMission"] = new[]
		{
			R("DailyMissionManager", "DailyMissionManager", typeof(DailyMission.DailyMissionManager)),
			S("DailyMissionSceneManager", go =>
			{
				var item = Prefab<DailyMission.DailyMissionSceneManager>(go, "DailyMissionItemObj").GetComponent<DailyMission.DailyMissionItem>();
				item.RecieveButton.interactable = false;
				Engine.FillPlaceholders(item.GiftIcon.ItemIcon);
				Engine.FillPlaceholders(item.GiftIcon.PartsIcon);
				Prefab<DailyMission.DailyMissionSceneManager>(go, "PartsOverPopup");
			}, typeof(DailyMission.DailyMissionSceneManager), typeof(JsonResponse)),
			Buttons,
		},
		["Hangar"] = HangarScenes.Hangar,
		["HangarStrengthen"] = HangarScenes.Strengthen,
		["HangarEvo"] = HangarScenes.Evo,
		["HangarSellParts"] = HangarScenes.SellParts,
		["Buildup_mv"] = HangarScenes.Buildup,
		["evolution_mv"] = HangarScenes.Evolution,
		// The calendar's 20 day boxes (icon, stamp and next marker images, count text); the popup canvas holds the touch
		// field that goes on to Home.
		["LoginBonus"] = new[]
		{
			S("LoginBonusManager", go => Set<LoginBonus.LoginBonusManager>(go, "DayItems", Enumerable.Range(1, 20).Select(d =>
			{
				GameObject day = Engine.Placeholder("Day" + d, false, go.transform);
				foreach (string image in new[] { "ItemImage", "Stamp", "Next" }) day.transform.Find(image).GetComponent<UnityEngine.UI.Image>();
				day.transform.Find("ItemNum").GetComponent<UnityEngine.UI.Text>();
				return day;
			}).ToArray()), typeof(LoginBonus.LoginBonusManager)),
			S("PopupCanvas", go => new GameObject("TouchField").AddComponent<UnityEngine.UI.Button>().transform.SetParent(go.transform, false)),
		},
		["Story"] = new[]
		{
			// CanvasObj is the story's canvas: it holds the chat content and is hidden while a scene is added on top.
			S("StoryManager", go =>
			{
				Story.StoryManager story = go.GetComponent<Story.StoryManager>();
				story.FadeSpeed = 2f;
				story.content.SetParent(story.CanvasObj.transform, false);
			}, typeof(Story.StoryManager), typeof(JsonResponse)),
		},
		["StoryIntro"] = new[] { R("StoryIntro", null, typeof(Story.StoryIntro)) },
		// The tutorial's name entry (also added on top of a story); NameInput is the field its button passes.
		["StoryNameEntry"] = new[]
		{
			S("NamePopup", go => go.GetComponent<Story.NamePopup>().NgWordText.text = "使えない言葉が含まれています", typeof(Story.NamePopup), typeof(JsonResponse)),
			R("NameInput", null, typeof(UnityEngine.UI.InputField), typeof(ValidateInputText)),
		},
		// The lottery tabs (off and on, one per priority 1 to 3); the confirmation popups carry the draw button
		// (BtnGachaStart) and its request; the result popup as GachaPopups gives it. The rate popup opens
		// through BtnAll.TapOpenWindow with the GachaRatePopup prefab.
		["Lab"] = new[]
		{
			S("LabManager", go =>
			{
				Set<Lab.LabManager>(go, "BtnGachaOff", Children<UnityEngine.UI.Button>(go, "BtnGachaOff", 3));
				Set<Lab.LabManager>(go, "BtnGachaOn", Children<UnityEngine.UI.Button>(go, "BtnGachaOn", 3));
				GachaPopups<Lab.LabManager>(go, typeof(Lab.BtnGachaStart), "GachaOncePopup", "GachaManyPopup");
				At(go.GetComponent<Lab.LabManager>().MetalText, "SafeArea/Header");
				At(go.GetComponent<Lab.LabManager>().RareMetalText, "SafeArea/Header");
			}, typeof(Lab.LabManager)),
			Buttons,
		},
		// The fixed and free draws' popups carry the tutorial draw button; the rate popups are the prefabs
		// FixGachaRatePopup and FreeGachaRatePopup, opened through BtnAll.TapOpenWindow.
		["TutorialGacha"] = new[]
		{
			S("TutorialGachaManager", go =>
			{
				GachaPopups<Lab.TutorialGachaManager>(go, typeof(Lab.BtnTutorialGachaStart), "GachaFixPopup", "GachaFreePopup");
				foreach (string rate in new[] { "FixGachaRatePopup", "FreeGachaRatePopup" })
					Resources.Load<GameObject>(rate).GetComponent<TutorialGacha.TutorialGachaRatePopup>();
				At(go.GetComponent<Lab.TutorialGachaManager>().MetalText, "SafeArea/Header");
				At(go.GetComponent<Lab.TutorialGachaManager>().RareMetalText, "SafeArea/Header");
			}, typeof(Lab.TutorialGachaManager), typeof(JsonResponse)),
			Buttons,
		},
		["gacha_mv"] = new[] { R("GachaAnimationManager", null, typeof(mv.GachaAnimationManager)) },
		["gacha_rare_mv"] = new[] { R("GachaAnimationManager", null, typeof(mv.GachaAnimationManager)) },
		// Each stage has a stand per parts type (1 to 7); four stars.
		["gacha_parts_mv"] = new[]
		{
			S("GachaPartsManager", go =>
			{
				Set<mv.GachaPartsManager>(go, "PartsParentStar4", Children<Transform>(go, "PartsParentStar4_", 7).Select(t => t.gameObject).ToArray());
				Set<mv.GachaPartsManager>(go, "PartsParentStar3", Children<Transform>(go, "PartsParentStar3_", 7).Select(t => t.gameObject).ToArray());
				Set<mv.GachaPartsManager>(go, "StarObject", Children<Transform>(go, "Star", 4).Select(t => t.gameObject).ToArray());
			}, typeof(mv.GachaPartsManager)),
		},
		// One object holds the shop, its store listener (whose events the inspector wires to the shop) and the
		// request; a rare metal picture per bank id; the text panels close themselves (TextPanel) and start hidden,
		// as does the one purchase panel (with its texts), which buys through this shop.
		["MetalShop"] = new[]
		{
			S("MetalShopManager", go =>
			{
				var manager = go.GetComponent<MetalShop.MetalShopManager>();
				var store = go.GetComponent<StoreListenerAccounting>();
				manager.Store.gameObject.SetActive(false);
				manager.Store = store;
				store.OnSucceeded.AddListener(manager.OnPurchaseSucceeded);
				store.OnFailed.AddListener(manager.OnPurchaseFailed);
				Drop(manager.PurchasePanel.MetalShopManager.gameObject);
				manager.PurchasePanel.MetalShopManager = manager;
				foreach (UnityEngine.UI.Graphic part in new UnityEngine.UI.Graphic[] { manager.PurchasePanel.RareMetalText, manager.PurchasePanel.PriceText, manager.PurchasePanel.Image })
					part.transform.SetParent(manager.PurchasePanel.transform, false);
				manager.PurchasePanel.RareMetalImages = Sprites("RareMetal", 2);
				manager.RareMetalPanelPrefab.GetComponent<MetalShop.MetalPanel>().RareMetalImages = Sprites("RareMetal", 2);
				foreach (GameObject panel in new[] { manager.ShikinPanelObj, manager.GuidelinePanelObj, manager.ShoutoriPanelObj })
				{
					panel.AddComponent<MetalShop.TextPanel>();
					panel.SetActive(false);
				}
				foreach (GameObject hidden in new[] { manager.PurchasePanel.gameObject, manager.MonthlyPremiumBoxPanelObj, manager.TutorialMenuObj })
					hidden.SetActive(false);
			}, typeof(MetalShop.MetalShopManager), typeof(StoreListenerAccounting), typeof(JsonResponse)),
			Buttons,
		},
		// The home screen: the machine (HomeAirFrame on the AirFrame object), the character at "AI", the banner carousel
		// (the scroll rect's first child is the content holding the recycling list of banners, 572 apart), the menus,
		// the status bar and the debug window, and the camera that turns about the machine. The name change popup, the
		// colour window and the contact panel are prefabs; the user name sits in the header where the name change finds it.
		["Home"] = new[]
		{
			S("HomeManager", go =>
			{
				Home.HomeManager home = go.GetComponent<Home.HomeManager>();
				home.AirFrame.AddComponent<Home.HomeAirFrame>();
				At(home.UserNameText, "SafeArea/HomeHeader");
				foreach (GameObject hidden in new[] { home.LoliProfPopUp, home.OutAreaPanel, home.SerifWindow })
					hidden.SetActive(false);
				GameObject namePopup = Engine.Placeholder("NameChangePopup", true, null, typeof(Home.BtnNameChange));
				Engine.FillPlaceholders(namePopup.AddComponent<JsonResponse>());
				Set<Home.BtnNameChange>(namePopup, "Prefab", namePopup);
				home.NamePrefab = namePopup;
				go.GetComponent<Home.BtnColorFix>().ColorFixWindowPrefab = Engine.Placeholder("ColorChangeWindow", true);
				Prefab<BtnAll>(go, "ContactUsPanel");
			}, typeof(Home.HomeManager), typeof(BtnMenu), typeof(BtnAll), typeof(Home.BtnColorFix), typeof(StatusBar), typeof(StaminaManager)),
			S("Main Camera", go =>
			{
				go.transform.position = new Vector3(0f, 0f, -10f);
				go.GetComponent<Home.ObservationCamera>().Target = Engine.LiveObjects().First(g => g.name == "HomeManager").GetComponent<Home.HomeManager>().AirFrame.transform;
			}, typeof(Camera), typeof(Home.ObservationCamera)),
			R("AI", null),
			S("BannerList", go =>
			{
				GameObject content = new GameObject("Content");
				content.transform.SetParent(go.transform, false);
				InfiniteScroll scroll = content.AddComponent<InfiniteScroll>();
				content.AddComponent<ItemControllerInfinite>();
				scroll.itemPrototype = (RectTransform)Engine.Placeholder("Banner", false, content.transform, typeof(Item)).transform;
				scroll.instantiateItemCount = 5;
				scroll.direction = InfiniteScroll.Direction.Horizontal;
				scroll.itemScale = 572;
			}, typeof(FixedScrollRect)),
			R("DebugWindow", null, typeof(Home.DebugWindow)),
		},
		// The news list: four tabs (Update, Event, Bug, All), the item row, the popups and the contact panel are prefabs.
		["NewsList"] = new[]
		{
			S("NewsListManager", go =>
			{
				NewsList.NewsListManager manager = go.GetComponent<NewsList.NewsListManager>();
				manager.BtnTab = new[] { "BtnUpdate", "BtnEvent", "BtnBug", "BtnAll" }.Select(n => Engine.Placeholder(n, false, go.transform, typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>()).ToArray();
				manager.TabBadge = new[] { "BadgeUpdate", "BadgeEvent", "BadgeBug", "BadgeAll" }.Select(n => Engine.Placeholder(n, false, go.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>()).ToArray();
				manager.BtnSprite = Sprites("Tab", 2);
				manager.NewsItem.gameObject.SetActive(false);
				manager.NewsItem = (RectTransform)Engine.Placeholder("NewsItem", true).transform;
				manager.BannerNewsPopup = Engine.Placeholder("NewsPopUp", true);
				Prefab<BtnAll>(go, "ContactUsPanel");
			}, typeof(NewsList.NewsListManager), typeof(JsonResponse), typeof(BtnAll)),
		},
		// The options (BtnAll.TapBtnOption loads it as "Setting"): the code popup shows once a code is issued;
		// PassInput is the field the issue button passes.
		["Setting"] = new[]
		{
			S("OptionManager", go =>
			{
				go.GetComponent<Option.OptionManager>().ContinueCodeDispPopup.SetActive(false);
				UnityEngine.Object.Destroy(go.GetComponent<BtnAll>().ContactUsPanel);
				go.GetComponent<BtnAll>().ContactUsPanel = Engine.Placeholder("ContactUsPanel", true);
			}, typeof(Option.OptionManager), typeof(JsonResponse), typeof(BtnAll)),
			R("PassInput", null, typeof(UnityEngine.UI.InputField)),
		},
	};

	/// <summary>Builds the named scene's objects, filling the serialized fields with placeholders, then wakes them all.</summary>
	public static void Build(string scene)
	{
		List<GameObject> built = new List<GameObject>();
		GameObject canvas = Engine.Placeholder("Canvas", false);
		canvas.SetActive(false);
		canvas.tag = "Canvas";
		canvas.AddComponent<Canvas>();
		built.Add(canvas);
		Root[] roots;
		if (!Table.TryGetValue(scene, out roots))
		{
			Console.WriteLine("(scene " + scene + " is not in the player's table: it holds only the common objects)");
			roots = new Root[0];
		}
		foreach (Root root in Common.Concat(roots))
		{
			GameObject go = new GameObject(root.Name);
			go.SetActive(false);
			if (root.Tag != null) go.tag = root.Tag;
			foreach (Type type in root.Components) Engine.FillPlaceholders(go.AddComponent(type));
			root.Setup?.Invoke(go);
			built.Add(go);
		}
		Engine.Activate(built);
	}

	/// <summary>Sets a serialized field as Unity's inspector would.</summary>
	public static void Set<T>(GameObject go, string field, object value)
	{
		FieldInfo f = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		f.SetValue(go.GetComponent(typeof(T)), value);
	}

	/// <summary>Puts a scene placeholder of the Canvas at the path under the Canvas that the scripts find it by.</summary>
	static void At(Component part, string path)
	{
		part.transform.SetParent(part.transform.root.Find(path), false);
	}

	/// <summary>Makes a field a prefab (named after the field, carrying component if given, else the one it is named after)
	/// in place of the scene placeholder it got, which goes away before it starts.</summary>
	internal static GameObject Prefab<T>(GameObject go, string field, Type component = null)
	{
		FieldInfo f = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		Drop(f.GetValue(go.GetComponent(typeof(T))) is Component c ? c.gameObject : (GameObject)f.GetValue(go.GetComponent(typeof(T))));
		GameObject prefab = Engine.Placeholder(field, true, null, component);
		f.SetValue(go.GetComponent(typeof(T)), f.FieldType == typeof(GameObject) ? (object)prefab : prefab.GetComponent(f.FieldType));
		return prefab;
	}

	//! A scene placeholder, its children and the scene placeholders their fields got, gone before they start
	static void Drop(GameObject old)
	{
		if (old == null || old.isAsset || !old.activeSelf) return;
		old.SetActive(false);
		UnityEngine.Object.Destroy(old);
		foreach (Transform child in old.transform) Drop(child.gameObject);
		foreach (MonoBehaviour c in old.GetComponents<MonoBehaviour>())
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				Drop(f.GetValue(c) is Component k ? k.gameObject : f.GetValue(c) as GameObject);
	}

	/// <summary>count placeholder children of go (parts of a prefab where go is one) carrying T, named name0, name1...</summary>
	internal static T[] Children<T>(GameObject go, string name, int count) where T : Component
	{
		return Enumerable.Range(0, count).Select(i => Engine.Placeholder(name + i, go.isAsset, go.transform, typeof(T)).GetComponent<T>()).ToArray();
	}

	/// <summary>count blank sprites named name1, name2...</summary>
	internal static Sprite[] Sprites(string name, int count)
	{
		return Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();
	}

	/// <summary>The gacha scenes' prefabs, in place of their placeholders (put away): the draw confirmation popups
	/// carrying the draw button and its request, the hangar-full popup and the result popup (a rank frame per rankId,
	/// its result windows, the same popups for its draw-again buttons). A MyPrefab field is the prefab itself, as in
	/// its prefab file.</summary>
	static void GachaPopups<T>(GameObject go, Type drawButton, string once, string many)
	{
		Component manager = go.GetComponent(typeof(T));
		GameObject Prefab(string field, params Type[] components)
		{
			FieldInfo f = typeof(T).GetField(field);
			(f.GetValue(manager) as GameObject)?.SetActive(false);
			GameObject prefab = Engine.Placeholder(field, true, null, components[0]);
			foreach (Type type in components.Skip(1)) Engine.FillPlaceholders(prefab.AddComponent(type));
			components[0].GetField("MyPrefab")?.SetValue(prefab.GetComponent(components[0]), prefab);
			return prefab;
		}
		GameObject[] popups = { Prefab(once, drawButton, typeof(JsonResponse)), Prefab(many, drawButton, typeof(JsonResponse)) };
		GameObject result = Prefab("GachaResultPopup", typeof(Lab.GachaResultPopup));
		typeof(T).GetField(once).SetValue(manager, popups[0]);
		typeof(T).GetField(many).SetValue(manager, popups[1]);
		typeof(T).GetField("GachaResultPopup").SetValue(manager, result);
		var popup = result.GetComponent<Lab.GachaResultPopup>();
		popup.RankFrameSprite = Sprites("RankFrame", 5);
		// The result windows and their icon slots (PartsIcon, PartsIcon1 to 11), which open a part's detail on a long press.
		popup.OnceResultWindow = Engine.Placeholder("OnceResultWindow", true, result.transform);
		Engine.Placeholder("PartsIcon", true, popup.OnceResultWindow.transform, typeof(Lab.GachaPartsIcon));
		popup.ElevenceResultWindow = Engine.Placeholder("ElevenceResultWindow", true, result.transform);
		for (int i = 1; i <= 11; i++)
			Engine.Placeholder("PartsIcon" + i, true, popup.ElevenceResultWindow.transform, typeof(Lab.GachaPartsIcon));
		popup.GachaOncePopup = popups[0];
		popup.GachaManyPopup = popups[1];
		FieldInfo hangarOver = typeof(T).GetField("HangarOverPopup");
		if (hangarOver != null)
		{
			(hangarOver.GetValue(manager) as GameObject).SetActive(false);
			GameObject full = Engine.Placeholder("HangarOverPopup", true);
			hangarOver.SetValue(manager, full);
			popup.HangarOverPopup = full;
		}
	}
}
