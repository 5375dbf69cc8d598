/*
 * Drives the area map camera and mission list. Tapping an area, or coming back from the formation,
 * result or story scenes, saves the area and starts a camera flight. Each frame, Update turns and
 * moves the camera toward that area's "world" object. On arrival it shows the mission background
 * and fills the list with the area's missions in descending priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Common;

namespace AreaMap
{
    public class AreaMapManager : MonoBehaviour
    {
        /// <summary>
        /// TapBtnArea sets this and Update clears it when the flight ends; while it is true, Update
        /// steers the camera each frame.
        /// </summary>
        bool CameraMoveFlag;
        public Camera camera3d;
        public GameObject MissionBG;
        public GameObject BackMenu;
        public RectTransform content;
        public GameObject StoryItem;
        public GameObject MissionItem;
        public GameObject AreaUI;
        /// <summary>
        /// This is the world z the camera must reach before the flight can end.
        /// </summary>
        private float MAX_DIS = 86;

        void Start()
        {
            SoundManager.Instance.PlayBGM(1);

            CameraMoveFlag = false;
            MissionBG.SetActive(false);
            BackMenu.SetActive(false);

            if (SaveDataManager.USD.PrevScene == "BattleFormation" ||
                SaveDataManager.USD.PrevScene == "Result" ||
                SaveDataManager.USD.PrevScene == "Story")
            {
                // Resumes the flight to the area that was saved before leaving the map.
                this.TapBtnArea(SaveDataManager.USD.SelectAreaNo);
            }
        }

        void Update()
        {
            if (CameraMoveFlag == true)
            {
                if (SaveDataManager.USD.SelectAreaNo != 0)
                {
                    // The target is looked up by name each frame, so area 3 needs a scene object
                    // named "world3". If none exists, the camera stays still.
                    GameObject obj = GameObject.Find("world" + SaveDataManager.USD.SelectAreaNo);
                    if (obj != null)
                    {
                        // オブジェクトに向かってベクトルを作る
                        var vector = (obj.transform.position - camera3d.transform.position).normalized;

                        // 自分の向きとオブジェクトへ向かうベクトルの角度を求める
                        var angle = Vector3.Angle(camera3d.transform.forward, vector);

                        if (angle >= 0)
                        {
                            BackMenu.SetActive(true);
                            var q = Quaternion.FromToRotation(Vector3.forward, vector);
                            // A Slerp factor of deltaTime*10 covers about a sixth of the remaining
                            // turn per frame at 60 fps, so the turn slows as it nears the target.
                            camera3d.transform.rotation = Quaternion.Slerp(camera3d.transform.rotation, q, Time.deltaTime * 10);
                        }

                        if (camera3d.transform.position.z < MAX_DIS)
                        {
                            // Translate moves along the camera's own forward axis, while the stop
                            // test reads world z.
                            camera3d.transform.Translate (0, 0, Time.deltaTime * 10);
                        }

                        if (angle <= 0.1f)
                        {
                            // The flight finishes only when the camera is aimed at the target to
                            // within a tenth of a degree (the turn above nears it without ever
                            // being sure to reach 0) and has reached MAX_DIS. It then snaps to face
                            // the target exactly.
                            if (camera3d.transform.position.z >= MAX_DIS)
                            {
                                var v = obj.transform.position - camera3d.transform.position;
                                var q = Quaternion.LookRotation(v);
                                camera3d.transform.localRotation = q;

                                // カメラ移動を止める
                                CameraMoveFlag = false;

                                //ミッション背景表示
                                MissionBG.SetActive(true);

                                // The list is built only here, once per flight, because the flag
                                // has just been cleared.
                                MakeMissionList(SaveDataManager.MasterData.MasterMissionList);
                            }
                        }
                    }
                }
            }
        }

        //エリアをタップ
        public void TapBtnArea(int id)
        {
            //エリア保存
            this.CameraMoveFlag = true;

            // Saving before the flight lets Start resume it after a return from another scene.
            SaveDataManager.USD.SelectAreaNo = id;
            SaveDataManager.WriteUserSaveData();

            AreaUI.SetActive(false);
        }

        private void MakeMissionList(List<MasterMissionHash> missionList)
        {
            var list = missionList.ToArray();
            // An ascending sort followed by Reverse gives descending priority, so priorities 1, 5,
            // 3 become 5, 3, 1.
            Array.Sort(list, (a, b) => a.priority.CompareTo(b.priority));
            Array.Reverse(list);

            for (var i = 0; i < list.Length; i++)
            {
                var master = list[i];
                if (master.areaId != SaveDataManager.USD.SelectAreaNo)
                {
                    continue; //リストの番号とマスターデーターが一致するか
                }
                // When the debug window releases all stages, the release and period checks are
                // skipped.
                if (!Home.DebugWindow.IsReleasedAllStages)
                {
                    if (!master.IsReleased()) continue; // 解放されているかどうか
                    if (!master.IsInPeriod()) continue; // 開催されているかどうか
                }

                GameObject GO;
                if (master.type == 1)
                {
                    GO = Instantiate(this.StoryItem); //プレハブ複製
                }
                else
                {
                    GO = Instantiate(this.MissionItem); //プレハブ複製
                    var mission = GO.GetComponent<MissionItem>();
                }

                // Passing false keeps the prefab's local layout instead of its world position.
                GO.transform.SetParent(content.transform, false); // 親にSetする
                GO.name = master.id.ToString();
                // The object is named after the mission id, and the master goes to its
                // MissionItemBase component, which both prefabs must carry.
                GO.GetComponent<MissionItemBase>().SetMissionMaster(master);
            }
        }
    }
}
