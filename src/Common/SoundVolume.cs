using UnityEngine;

/// <summary>
/// OptionSceneのサウンド設定メインクラス
/// </summary>
namespace Common
{
	/// <summary>
	/// Serializable so these public fields appear in the Inspector and can be saved with other
	/// data.
	/// </summary>
	[System.Serializable]
	public class SoundVolume
	{
		/// <summary>
		/// BGM,SE,Voiceの初期値
		/// </summary>

		public float BGM = 1.0f;
		public float Voice = 1.0f;
		public float SE = 1.0f;

		/// <summary>
		/// Mute設定か
		/// </summary>
		public bool Mute;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SoundVolume()
		{
		}

		/// <summary>
		/// Restores every channel to full volume and clears mute, the same values the fields start
		/// with.
		/// </summary>
		public void Init()
		{
			BGM = 1.0f;
			Voice = 1.0f;
			SE = 1.0f;
			Mute = false;
		}
	}
}
