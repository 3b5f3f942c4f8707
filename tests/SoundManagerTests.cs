/*
 * Playing a missing tune still records it as the last BGM; a fade of 500 is still running after
 * one update of 0.3 and has stopped after a second one.
 */
using RPG;
using Xunit;

public class SoundManagerTests
{
	[Fact]
	public void MissingBgmPlaysNothingAndItsFadeStepsToStop()
	{
		var sound = AudioFile.Sound = new SoundManager();
		var bgm = new BGM("NoSuchTune", 80, 100);
		bgm.play();
		Assert.Same(bgm, sound.LastBGM);
		BGM.fade(500);
		sound.update(0.3f);
		Assert.True(sound.BGMfading);
		sound.update(0.3f);
		Assert.False(sound.BGMfading);
		AudioFile.Sound = null;
	}
}
