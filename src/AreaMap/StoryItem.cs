/*
 * Story entry on the area map. SetMissionMaster shows the episode number and name, and sets the
 * new and clear markers from the player's clear count. A tap saves the mission id taken from the
 * object's name and loads StoryIntro.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Common;

namespace AreaMap
{
    public class StoryItem : MissionItemBase
    {
	public Text MissionNo;
	public Text MissionName;
    public GameObject PerfectIcon;
    public GameObject NewIconObj;

	public override void SetMissionMaster(MasterMissionHash master)
    {
		MissionNo.text = "第"+master.titleNo.ToString()+"話" ;

		MissionName.text = master.name ;

        var userMission = Common.UserAccessor.GetUserMissionByMissionId(master.id);
        
        // The new marker and PerfectIcon are exact opposites: clearNum of 0 or less shows new, any
        // clear shows PerfectIcon.
        if (userMission.clearNum <= 0)
        {
            this.NewIconObj.SetActive(true);
        }
        else
        {
            this.NewIconObj.SetActive(false);
        }

        if (userMission.clearNum > 0)
        {
            this.PerfectIcon.SetActive(true);
        }
        else
        {
            this.PerfectIcon.SetActive(false);
        }
    }

    public void TapStoryItem()
    {
	    // The mission id comes from the GameObject name, so the entry must be named with the id as
	    // a plain integer; int.Parse throws FormatException otherwise.
	    Common.SaveDataManager.SelectedMissionId = int.Parse(this.name);
	    Common.SaveDataManager.WriteUserSaveData();
	    SoundManager.Instance.PlaySE(0);

	    Common.SceneloadManager.Instance.SceneChange("StoryIntro");
    }
}
}
