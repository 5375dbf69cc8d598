using UnityEngine;

/// <summary>
/// Called back by the infinite scroll after the items are set up and whenever an item object is
/// refilled.
/// </summary>
public interface IInfiniteScrollSetup
{
	/// <summary>
	/// XMLを元にアイテムをセットアップした直後のタイミングで呼ばれる
	/// </summary>
	void OnPostSetupItems();

	/// <summary>
	/// アイテムの中身を変更する場合に中身を更新するタイミングで呼ばれる
	/// </summary>
	/// <param name="obj">Object.</param>
	void OnUpdateItem(int itemCount,GameObject obj);
}
