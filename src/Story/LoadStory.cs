/*
 * Reads a story script line by line. The constructor picks a story id from the tutorial progress,
 * the debug story-test flag or the selected mission, and Load splits that text asset on newlines.
 * NextLine then returns one line per call, while JudgeLength and GetLineNum report how far reading
 * has got.
 */
using UnityEngine;
using Common;
using System;

using Home;

namespace Story
{
	public class LoadStory
	{
		string[] Story;
		int LineNum;
		//初期化と同時にストーリーのテキストを読み込む
		public LoadStory()
		{
			LineNum = 0;
			if (PlayerPrefs.HasKey("TutorialProgress"))
            {
                // チュートリアル中はチュートリアル専用のストーリーを読み込む
                Load(10000 + PlayerPrefs.GetInt("TutorialProgress"));
            }
            else if (DebugWindow.IsStoryTest)
			{
				Load(0);
			}
			else
			{
				//StoryID取得
				Load(SaveDataManager.MasterData.MasterMissionList.Find(f => f.id == SaveDataManager.SelectedMissionId).startStoryId);
			}
		}
		//ダウンロードしたAssetBundleから、Idに対応したテキストファイルを呼び出す
		public void Load(int StoryId)
		{
            TextAsset txtAsset;
            if (DebugWindow.IsStoryTest)
			{
                txtAsset = Resources.Load ("TestStory") as TextAsset;
			}
			else
			{
                txtAsset = AssetBundleLoad.AssetLoadTxt("story",("Story" + StoryId.ToString()));
			}
            // A missing asset returns without changing Story.
            if (txtAsset == null)
            {
                return;
            }
			Story = txtAsset.text.Split('\n');
		}
		//次の行まで進む
		public string NextLine()
		{
			string line = string.Empty;
			// Past the end it returns an empty string and leaves LineNum unchanged.
			if (LineNum < Story.Length)
			{
				line = Story[LineNum];
				LineNum += 1;
			}
			return line;
		}
		//テキストファイルの長さを返す
		public int GetLength()
		{
			return Story.Length;
		}
		//テキストファイルを読み切っていたら false
		public bool JudgeLength()
		{
			if (LineNum < Story.Length)
			{
				return true;
			}
			return false;
		}
		public int GetLineNum()
		{
			return LineNum;
		}
	}	
}
