/*
 * Holds a popup prefab and, one second after OneSecondItemPopupCreate, instantiates it under
 * PopupCanvas with its local layout kept. Invoke finds the method by name, and no reward text is
 * filled in.
 */
using UnityEngine;

namespace LoginBonus
{
    /// <summary>
    /// ログインボーナスのハンコのクラス
    /// </summary>
    public class LoginStamp : MonoBehaviour
    {
        public GameObject ItemPopup;    //アイテム獲得のポップアップ

        /// <summary>
        /// 一秒後にアイテムポップアップを生成する
        /// </summary>
        public void OneSecondItemPopupCreate()
        {
            Invoke("ItemPopupCreate", 1.0f);
        }


        /// <summary>
        /// アイテムポップアップを生成する
        /// </summary>
        public void ItemPopupCreate()
        {
            GameObject go;
            go = Instantiate(ItemPopup); //スタンプが押されたらポップアップをだす
            go.transform.SetParent(GameObject.Find("PopupCanvas").transform, false);
        }


    }
}
