/*
 * Plays the game's music tracks through Master Audio.
 */
using DarkTonic.MasterAudio;

public class AudioList {

	public static void PlayMusic(string musicName) {
		MasterAudio.PlaySound(musicName);
	}
}
