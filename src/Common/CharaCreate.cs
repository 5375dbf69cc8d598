/*
 * Builds a character model under a parent object: it clears the parent's children, then
 * instantiates up to six prefabs from the "chara" asset bundle (body, face, clothes, hair, bangs,
 * accessory). Each prefab is keyed by the body id plus that part's id. CreateCoreChara looks up a
 * saved character by its parts id and passes its stored ids to CreateChara, and one overload swaps
 * in a different face.
 */
using UnityEngine;

namespace Common{
    public class CharaCreate:MonoBehaviour{
        public static void CreateChara(int nakedId,int faceId,int costumeId,int hairId,int hairBangsId,int accessoryId,GameObject parentObject){
            //親オブジェクトを初期化
            foreach(Transform childTransform in parentObject.transform){
                // Destroy is deferred to the end of the frame, so the old children still exist
                // while the new ones are added below.
                UnityEngine.Object.Destroy(childTransform.gameObject);
            }
            //裸
            GameObject objNaked=AssetBundleLoad.AssetLoadObj("chara","chara"+nakedId+"_naked");
            // A missing asset is skipped, leaving the character without that part instead of
            // stopping the build.
            if(objNaked!=null){
                UnityEngine.Object.Instantiate(objNaked, parentObject.transform);
            }
            //顔
            GameObject objFace=AssetBundleLoad.AssetLoadObj("chara","chara"+nakedId+"_face_"+faceId);
            if(objFace!=null){
                UnityEngine.Object.Instantiate(objFace, parentObject.transform);
            }
            //服
            GameObject objCloth=AssetBundleLoad.AssetLoadObj("chara","chara"+nakedId+"_clothes_"+costumeId);
            if(objCloth!=null){
                UnityEngine.Object.Instantiate(objCloth, parentObject.transform);
            }
            //髪
            GameObject objHair=AssetBundleLoad.AssetLoadObj("chara","chara"+nakedId+"_hair_"+hairId);
            if(objHair!=null){
                UnityEngine.Object.Instantiate(objHair, parentObject.transform);
            }
            //前髪
            GameObject objHairBangs=AssetBundleLoad.AssetLoadObj("chara","chara"+nakedId+"_hair_bangs_"+hairBangsId);
            if(objHairBangs!=null){
                UnityEngine.Object.Instantiate(objHairBangs, parentObject.transform);
            }
            //アクセサリ
            GameObject objAccessory=AssetBundleLoad.AssetLoadObj("chara","chara"+nakedId+"_accessory_"+accessoryId);
            if(objAccessory!=null){
                UnityEngine.Object.Instantiate(objAccessory, parentObject.transform);
            }
        }
        /// <summary>
        /// Uses the first saved character whose userPartsId equals corePartsId and rebuilds the
        /// model from all six of its stored ids.
        /// </summary>
        public static void CreateCoreChara(long corePartsId,GameObject parentObject){
            //選んだ服装からコアキャラを作る
            UserCharaHash chara = SaveDataManager.USD.UserCharaList.Find(f => f.userPartsId == corePartsId);
            //キャラ生成
            CreateChara(chara.nakedId,
                chara.faceId,
                chara.costumeId,
                chara.hairId,
                chara.hairBangsId,
                chara.accessoryId,
                parentObject);
        }

        /// <summary>
        /// Same lookup, but the passed faceId replaces the stored one, so only the face asset key
        /// differs.
        /// </summary>
        public static void CreateCoreChara(long corePartsId,int faceId,GameObject parentObject){
            //選んだ服装からコアキャラを作る
            UserCharaHash chara = SaveDataManager.USD.UserCharaList.Find(f => f.userPartsId == corePartsId);
            //キャラ生成
            CreateChara(chara.nakedId,
                faceId,
                chara.costumeId,
                chara.hairId,
                chara.hairBangsId,
                chara.accessoryId,
                parentObject);
        }
    }
}
