/*
 * Popup shown when EN is short and neither a recovery item nor enough rare metal is available; its
 * button sends the player to the shop scene.
 */
using UnityEngine;
using UnityEngine.UI ;
using LitJson ;
using UnityEngine.SceneManagement;
using Common;

namespace AreaMap{
public class ENInsufficiencyPopup : MonoBehaviour
{
    public void OnClickShop() {
        SceneloadManager.Instance.SceneChange("MetalShop") ;
    }
}
}
