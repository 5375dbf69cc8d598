/*
 * Exercises SoundManager through the components that call it, with three named clips per list, so
 * the clip chosen and the volume applied can be read off its audio sources.
 */
using Battle;
using Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests : World
{
	readonly SoundManager sound;

	public SoundTests()
	{
		sound = Engine.Placeholder("SoundManager", false).GetComponent<SoundManager>();
		// What the inspector and AssetBundleLoad put in the lists: clip n at index n.
		for (int i = 0; i < 3; i++)
		{
			sound.BGM.Add(new AudioClip { name = "BGM" + i });
			sound.SE.Add(new AudioClip { name = "SE" + i });
		}
	}

	public override void Dispose()
	{
		// Destroying the manager and running a frame removes it before the next test builds its
		// own.
		UnityEngine.Object.Destroy(sound.gameObject);
		Engine.Frame();
		base.Dispose();
	}

	[Fact]
	public void ClosingAWindowPlaysTheCloseSoundAtTheSELevel()
	{
		sound.volume = new SoundVolume { SE = 0.4f };
		BtnAll buttons = new GameObject("BtnAll").AddComponent<BtnAll>();

		buttons.TapCloseWindow(new GameObject("Window"));

		// Closing a window plays SE clip 1, at the SE level of 0.4.
		Assert.Same(sound.SE[1], sound.SESource.clip);
		Assert.Equal(0.4f, sound.SESource.volume);
		Assert.True(sound.SESource.isPlaying);
	}

	[Fact]
	public void BGMPlaysAtHalfItsLevelWhileThePauseScreenIsOpen()
	{
		sound.volume = new SoundVolume { BGM = 0.8f };
		GameObject pauseScreen = new GameObject("UiPause");
		pauseScreen.SetActive(false);
		UiPauseScript pause = pauseScreen.AddComponent<UiPauseScript>();
		pause.BeforeRareMetalText = new GameObject("BeforeRareMetalText").AddComponent<Text>();
		pause.AfterRareMetalText = new GameObject("AfterRareMetalText").AddComponent<Text>();
		pauseScreen.SetActive(true);

		// With the pause screen active BGM plays at half its level: 0.8 gives 0.4, and after
		// resume the full 0.8.
		sound.PlayBGM(2);
		Assert.Equal(0.4f, sound.BGMSource.volume);

		pause.OnResumeClick();
		sound.PlayBGM(2);
		Assert.Equal(0.8f, sound.BGMSource.volume);
	}
}
