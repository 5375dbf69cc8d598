/*
 * Builds the hangar scenes as tables of Scenes.Root entries, each naming a root object, its
 * components and a Setup callback that fills component fields by name through Scenes.Set. The
 * prefab builders chain: PartsIconPrefab combines Icon with DetailPopupPrefab, the detail popup
 * takes a sell popup from SellPopupPrefab, and that sell popup's list uses a plain Icon. SortPopup
 * and Scenes.Buttons supply the entries that several tables share.
 */
using System.Linq;
using Common;
using Hangar;
using mv;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the hangar's scene files and prefabs hold: the parts list (Hangar, HangarStrengthen, HangarEvo,
/// HangarSellParts), with the part icon, detail, sell and sort popups, the warship level-up popup as the
/// inspector wires them and the header buttons (BtnAll), and the build-up (Buildup_mv) and evolution (evolution_mv)
/// screens, whose animation ends are steps the player presses (AnimeEnd) as the animation's event would call them.
/// </summary>
public static class HangarScenes
{
	public static readonly Scenes.Root[] Hangar =
	{
		new Scenes.Root { Name = "HangarManager", Components = new[] { typeof(HangarManager), typeof(JsonResponse) }, Setup = go =>
		{
			// Seven of each, made as children of the manager by Scenes.Children and stored as the
			// choice row's on, off and icon arrays.
			Scenes.Set<HangarManager>(go, "BtnChoiceOn", Scenes.Children<Button>(go, "BtnChoiceOn", 7));
			Scenes.Set<HangarManager>(go, "BtnChoiceOff", Scenes.Children<Button>(go, "BtnChoiceOff", 7));
			Scenes.Set<HangarManager>(go, "BtnChoiceSetIcon", Scenes.Children<Image>(go, "BtnChoiceSetIcon", 7));
			Scenes.Set<HangarManager>(go, "PartsListIconPrefab", PartsIconPrefab());
			Scenes.Set<HangarManager>(go, "SellPartsPopup", SellPopupPrefab());
		} },
		SortPopup(),
		// The header's warship popup, open.
		new Scenes.Root { Name = "WarShipLvUpPopup", Components = new[] { typeof(WarShipLvUpPopup), typeof(JsonResponse) }, Setup = go =>
		{
			// The popup's prefab field holds the popup object itself.
			Scenes.Set<WarShipLvUpPopup>(go, "WarShipPopupPrefab", go);
			WarShipLvUpPopup popup = go.GetComponent<WarShipLvUpPopup>();
			// These image and text parts are parented under the popup's own object, keeping their
			// local layout.
			foreach (Graphic part in new Graphic[] { popup.WarShipImage, popup.WarShipLvText, popup.WarShipLvUpText, popup.LimitText, popup.LimitLvUpText })
				part.transform.SetParent(go.transform, false);
		} },
		Scenes.Buttons,
	};

	public static readonly Scenes.Root[] Strengthen =
	{
		new Scenes.Root { Name = "HangarStrengthenManager", Components = new[] { typeof(HangarStrengthenManager), typeof(JsonResponse) }, Setup = go =>
		{
			// The slot count follows HangarStrengthenManager.PartsMaterial_MAX, so changing that
			// constant changes how many material icons exist.
			Scenes.Set<HangarStrengthenManager>(go, "MaterialPartsIcon", Scenes.Children<RectTransform>(go, "MaterialPartsIcon", HangarStrengthenManager.PartsMaterial_MAX).Select(t => t.gameObject).ToArray());
			// Six frame sprites, the same count that Icon gives each part icon.
			Scenes.Set<HangarStrengthenManager>(go, "RankFrameSprite", Scenes.Sprites("Frame", 6));
			Scenes.Set<HangarStrengthenManager>(go, "PartsListIconPrefab", PartsIconPrefab());
		} },
		SortPopup(),
		Scenes.Buttons,
	};

	public static readonly Scenes.Root[] Evo =
	{
		new Scenes.Root { Name = "HangarEvoManager", Components = new[] { typeof(HangarEvoManager), typeof(JsonResponse) }, Setup = go => Scenes.Set<HangarEvoManager>(go, "PartsListIconPrefab", PartsIconPrefab()) },
		Scenes.Buttons,
	};

	public static readonly Scenes.Root[] SellParts =
	{
		new Scenes.Root { Name = "HangarSellPartsManager", Components = new[] { typeof(HangarSellPartsManager) }, Setup = go =>
		{
			Scenes.Set<HangarSellPartsManager>(go, "PartsListIconPrefab", PartsIconPrefab());
			// Nothing here stores the result; the call only sets the loaded sell popup's own
			// fields for the scene to use.
			SellPopupPrefab();
		} },
		SortPopup(),
		Scenes.Buttons,
	};

	// The gauge shows when the build-up animation ends.
	public static readonly Scenes.Root[] Buildup =
	{
		new Scenes.Root { Name = "BuildupManager", Components = new[] { typeof(BuildupManager) }, Setup = go => Scenes.Set<BuildupManager>(go, "PartsParent", Scenes.Children<RectTransform>(go, "PartsParent", 7).Select(t => t.gameObject).ToArray()) },
		new Scenes.Root { Name = "BuildupAnimeEnd", Components = new[] { typeof(BuildupAnimeEnd) }, Setup = go =>
		{
			// The gauge starts inactive and is parented first, then FillPlaceholders fills
			// whatever fields are still empty.
			GameObject gauge = new GameObject("ExpGauge");
			gauge.SetActive(false);
			gauge.transform.SetParent(go.transform, false);
			Engine.FillPlaceholders(gauge.AddComponent<BuildupGauge>());
			GameObject popup = Engine.Placeholder("BuildupLvupPopup", true);
			// Each of the seven stat fields gets two Text children.
			foreach (string field in new[] { "LvText", "HpText", "EnText", "ArmorText", "RollText", "AttackText", "SpeedText" })
				Scenes.Set<BuildupLvupPopup>(popup, field, Scenes.Children<Text>(popup, field, 2));
			// Set after FillPlaceholders, so these values replace any placeholders filled in; one
			// popup object serves both the parts and the weapon level-up.
			Scenes.Set<BuildupGauge>(gauge, "PartsLvUpPopup", popup);
			Scenes.Set<BuildupGauge>(gauge, "WeaponLvUpPopup", popup);
			Scenes.Set<BuildupAnimeEnd>(go, "ExpGauge", gauge);
		} },
	};

	public static readonly Scenes.Root[] Evolution =
	{
		new Scenes.Root { Name = "EvolutionManager", Components = new[] { typeof(EvolutionManager) }, Setup = go =>
		{
			// Seven parent slots each for the parts before and after evolution.
			Scenes.Set<EvolutionManager>(go, "BeforPartsParent", Scenes.Children<RectTransform>(go, "BeforPartsParent", 7).Select(t => t.gameObject).ToArray());
			Scenes.Set<EvolutionManager>(go, "AfterPartsParent", Scenes.Children<RectTransform>(go, "AfterPartsParent", 7).Select(t => t.gameObject).ToArray());
			// Five sprites each for the rank and its effect.
			Scenes.Set<EvolutionManager>(go, "RankSprite", Scenes.Sprites("Rank", 5));
			Scenes.Set<EvolutionManager>(go, "RankEffectSprite", Scenes.Sprites("RankEffect", 5));
		} },
		// Its popups are prefabs, set before the other fields get their placeholders.
		new Scenes.Root { Name = "EvolutionAnimeEnd", Components = new System.Type[0], Setup = go =>
		{
			EvolutionAnimeEnd end = go.AddComponent<EvolutionAnimeEnd>();
			// Both detail fields share one popup object.
			end.PartsDetailPopup = end.WeaponDetailPopup = DetailPopupPrefab();
			Engine.FillPlaceholders(end);
		} },
	};

	/// <summary>The part icon: stars, rank frames, and the detail and equipment popups it opens.</summary>
	static RectTransform PartsIconPrefab()
	{
		GameObject icon = Icon();
		// One detail popup backs both the parts and the weapon detail fields of the icon.
		GameObject detail = DetailPopupPrefab();
		Scenes.Set<Hangar.PartsIcon>(icon, "PartsDetailPopup", detail);
		Scenes.Set<Hangar.PartsIcon>(icon, "WeaponDetailPopup", detail);
		return icon.GetComponent<RectTransform>();
	}

	static GameObject DetailPopupPrefab()
	{
		GameObject detail = Engine.Placeholder("PartsDetailPopup", true);
		// Five rarity star images, matching the icon's.
		Scenes.Set<PartsDetailPopup>(detail, "RareStar", Scenes.Children<Image>(detail, "RareStar", 5));
		// The detail popup carries its own sell popup, so it can open the sell list.
		Scenes.Set<PartsDetailPopup>(detail, "SellPartsListPopup", SellPopupPrefab());
		return detail;
	}

	/// <summary>The sell popup, also as the player passes it by name to the sell button.</summary>
	static GameObject SellPopupPrefab()
	{
		// The loaded resource object is changed in place rather than copied.
		GameObject popup = Resources.Load<GameObject>("SellPartsListPopup");
		Scenes.Set<SellPartsListPopup>(popup, "Myprefab", popup);
		// A plain Icon rather than PartsIconPrefab, since that would build a detail popup, which
		// builds a sell popup again, and the chain would never end.
		Scenes.Set<SellPartsListPopup>(popup, "PartsListIconPrefab", Icon().GetComponent<RectTransform>());
		popup.GetComponent<SellPartsListPopup>().content.name = "SellPartsContent";
		return popup;
	}

	static GameObject Icon()
	{
		// Created as a prefab (true) with a PartsIcon component, no parent.
		GameObject icon = Engine.Placeholder("PartsIcon", true, null, typeof(Hangar.PartsIcon));
		Scenes.Set<Hangar.PartsIcon>(icon, "RareStar", Scenes.Children<Image>(icon, "RareStar", 5));
		Scenes.Set<Hangar.PartsIcon>(icon, "RankFrameSprite", Scenes.Sprites("Frame", 6));
		return icon;
	}

	/// <summary>
	/// A new Root on each call, so Hangar, Strengthen and SellParts each hold their own entry.
	/// </summary>
	static Scenes.Root SortPopup()
	{
		return new Scenes.Root { Name = "HangarSortPopup", Components = new[] { typeof(HangarSortPopup) }, Setup = go =>
		{
			// Ten sort buttons and eight filter buttons, as child arrays of the popup.
			Scenes.Set<HangarSortPopup>(go, "BtnSort", Scenes.Children<Button>(go, "BtnSort", 10));
			Scenes.Set<HangarSortPopup>(go, "BtnFilter", Scenes.Children<Button>(go, "BtnFilter", 8));
		} };
	}
}
