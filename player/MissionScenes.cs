using System;
using System.Linq;
using AreaMap;
using Common;
using Organization;
using SortieScene;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the AreaMap, BattleFormation (formation) and Sortie scene files hold beyond placeholders: the areas and
/// their 3D world objects, the mission card prefab's pages, stars and reward icons, the header that works out
/// the EN, the formation's three airframe slots, arrows and list button, and the sortie's launch animation.
/// The area map and the formation have the header buttons (BtnAll).
/// </summary>
public static class MissionScenes
{
	public static readonly Scenes.Root[] AreaMap =
	{
		new Scenes.Root { Name = "AreaMapManager", Components = new[] { typeof(AreaMapManager) }, Setup = AreaMapSetup },
		// The areas' world objects: area 1 straight ahead of the camera, area 2 off to the side.
		new Scenes.Root { Name = "world1", Components = new Type[0], Setup = go => go.transform.position = new Vector3(0f, 0f, 100f) },
		new Scenes.Root { Name = "world2", Components = new Type[0], Setup = go => go.transform.position = new Vector3(20f, 0f, 110f) },
		new Scenes.Root { Name = "Noland", Components = new[] { typeof(Noland) } },
		new Scenes.Root { Name = "MissionScrollView", Components = new[] { typeof(AreaMapScrollRect) } },
		new Scenes.Root { Name = "StaminaManager", Components = new[] { typeof(StaminaManager) } },
		Scenes.Buttons,
	};

	public static readonly Scenes.Root[] Formation =
	{
		new Scenes.Root { Name = "OrganizationManager", Components = new[] { typeof(OrganizationManager), typeof(JsonResponse) }, Setup = FormationSetup },
		// The sort popup, open (the sort button opens it).
		new Scenes.Root { Name = "OrganizationSortPopup", Components = new[] { typeof(OrganizationSortPopup) }, Setup = go =>
			Scenes.Set<OrganizationSortPopup>(go, "BtnSort", Enumerable.Range(0, (int)GeneralDefine.SORT_TYPE.TYPE_MAX)
				.Select(i => Engine.Placeholder("BtnSort" + i, false, go.transform, typeof(Button)).GetComponent<Button>()).ToArray()) },
		Scenes.Buttons,
	};

	public static readonly Scenes.Root[] Sortie =
	{
		new Scenes.Root { Name = "SortieManager", Components = new[] { typeof(SortieManager) } },
		// The launch animation's event receiver (its end calls OnFinishedAnim).
		new Scenes.Root { Name = "LaunchAnimation", Components = new[] { typeof(Animator), typeof(AnimEvent) }, Setup = go =>
		{
			// Wired to the scene's SortieManager, in place of a placeholder one.
			AnimEvent anim = go.GetComponent<AnimEvent>();
			Drop(anim.SortieManager.gameObject);
			anim.SortieManager = Engine.LiveObjects().First(g => g.name == "SortieManager" && g.transform.parent == null).GetComponent<SortieManager>();
		} },
		// The timed launch sequence: signal and screen change, white out, then the battle.
		new Scenes.Root { Name = "SortieSequence", Components = new[] { typeof(AudioSource), typeof(global::Sortie) } },
	};

	static void AreaMapSetup(GameObject go)
	{
		AreaMapManager manager = go.GetComponent<AreaMapManager>();
		manager.camera3d.transform.position = new Vector3(0f, 0f, 80f);
		// The area buttons, each with its share of cleared stars.
		foreach (int id in new[] { 1, 2 })
		{
			GameObject button = Engine.Placeholder("Area" + id, false, manager.AreaUI.transform);
			Area area = button.AddComponent<Area>();
			area.AreaId = id;
			area.PercentageText = Engine.Placeholder("PercentageText", false, button.transform, typeof(Text)).GetComponent<Text>();
		}
		// The list's two prefabs. The mission card: two pages, three sub-missions and clear rewards, the EN cost in
		// digit sprites.
		GameObject story = manager.StoryItem = Prefab(manager.StoryItem);
		StoryItem storyItem = story.GetComponent<StoryItem>();
		storyItem.PerfectIcon = Own(story, "PerfectIcon");
		storyItem.NewIconObj = Own(story, "NewIconObj");
		GameObject card = manager.MissionItem = Prefab(manager.MissionItem);
		MissionItem item = card.GetComponent<MissionItem>();
		item.PerfectIconObj = Own(card, "PerfectIconObj");
		item.ClearIconObj = Own(card, "ClearIconObj");
		item.NewIconObj = Own(card, "NewIconObj");
		item.CompleteStar = Own(card, "CompleteStar");
		item.SubMissionCompleteSecretIconObj = Own(card, "SubMissionCompleteSecretIconObj");
		item.PagePrefab = Scenes.Children<Transform>(card, "Page", 2).Select(t => t.gameObject).ToArray();
		item.Page1Stars = Scenes.Children<Image>(card, "Page1Star", 3);
		item.Stars = Scenes.Children<Image>(card, "Star", 3);
		item.EnObjs = Scenes.Children<Image>(card, "En", 2);
		item.NoSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = "No" + i }).ToArray();
		item.SubmissionNames = Scenes.Children<Text>(card, "SubmissionName", 3);
		item.SubMissionRewardIcons = Scenes.Children<GiftIcon>(card, "SubMissionRewardIcon", 3);
		item.SubMissionSecretIconObjs = Scenes.Children<Transform>(card, "SubMissionSecretIcon", 3).Select(t => t.gameObject).ToArray();
		item.ClearRewardIcons = Scenes.Children<GiftIcon>(card, "ClearRewardIcon", 3);
		item.ClearSecretRewardIcons = Scenes.Children<Transform>(card, "ClearSecretRewardIcon", 3).Select(t => t.gameObject).ToArray();
		item.ClearRewardNums = Scenes.Children<Transform>(card, "ClearRewardNum", 3).Select(t => t.gameObject).ToArray();
		item.ClearRewardNumTexts = item.ClearRewardNums.Select(n => Engine.Placeholder("Text", true, n.transform, typeof(Text)).GetComponent<Text>()).ToArray();
		Engine.FillPlaceholders(item.SubMissionCompleteIcon);
		// The EN item popup closes itself (MyPrefab) and asks the server through its own JsonResponse.
		GameObject enItem = Engine.Placeholder("ENItemPopup", true, null, typeof(EnItemPopup));
		enItem.AddComponent<JsonResponse>();
		Scenes.Set<EnItemPopup>(enItem, "MyPrefab", enItem);
		item.ENItemPopup = enItem;
	}

	static void FormationSetup(GameObject go)
	{
		OrganizationManager manager = go.GetComponent<OrganizationManager>();
		// The three airframe slots, found by these names when a unit is placed.
		manager.AirFrame = new[] { "AirFrameSub1", "AirFrameMain", "AirFrameSub2" }.Select(n => new GameObject(n)).ToArray();
		manager.Arrow = new[] { "ArrowLeft", "ArrowRight" }.Select(n => Engine.Placeholder(n, false, go.transform, typeof(Button)).GetComponent<Button>()).ToArray();
		// The spec window's labels are its own, so they hide with it.
		SpecWindow spec = manager.SpecWindow.AddComponent<SpecWindow>();
		foreach (System.Reflection.FieldInfo f in typeof(SpecWindow).GetFields())
		{
			bool plain = f.FieldType == typeof(GameObject);
			GameObject label = Engine.Placeholder(f.Name, false, manager.SpecWindow.transform, plain ? null : f.FieldType);
			f.SetValue(spec, plain ? (object)label : label.GetComponent(f.FieldType));
		}
		// Each list button carries BtnCore; its name is the unit's key.
		BtnCore button = manager.BtnFormationListPrefab.gameObject.AddComponent<BtnCore>();
		Engine.FillPlaceholders(button);
		button.AirFrameDetailPopup.GetComponent<AirFrameDetailPopup>().SaDetails = Own(button.AirFrameDetailPopup, "SaDetails");
	}

	/// <summary>The prefab that a field holds, in place of the scene placeholder made for it.</summary>
	static GameObject Prefab(GameObject placeholder)
	{
		Drop(placeholder);
		return Engine.Placeholder(placeholder.name, true);
	}

	static void Drop(GameObject placeholder)
	{
		placeholder.SetActive(false);
		UnityEngine.Object.Destroy(placeholder);
	}

	/// <summary>A part of the prefab (a GameObject field that is not another prefab).</summary>
	static GameObject Own(GameObject prefab, string name)
	{
		return Engine.Placeholder(name, true, prefab.transform);
	}
}
