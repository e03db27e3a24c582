/*
 * Plays one-shot effects picked by SoundType through this object's AudioSource and manages a
 * separate background source. Start remembers the background's original clip so
 * ResetBackgroundAudio can restore it. PlayAudio returns the length of the clip it played, or 0
 * when nothing plays. It can also start a coroutine that lowers the background volume and then
 * raises it back to full over that length.
 */
using UnityEngine;
using System.Collections;
using DataModels;

public class AudiosController : MonoBehaviour {
	public AudioSource audio_background;
	private AudioClip default_audio_background;

	public AudioClip[] audios;
	private AudioSource audio_source;
	
	// Use this for initialization
	void Start () {
		audio_source = GetComponent<AudioSource>();
		if (null != audio_background) {
			default_audio_background = audio_background.clip;
		}
	}
	
	/// <summary>
	/// Each SoundType maps to a fixed slot in audios, so the array must be ordered to match.
	/// SoundHanuni reads slot 10, so it needs at least 11 entries.
	/// </summary>
	public float PlayAudio(SoundType sound_type, bool stop_background_audio = false) {
		if (!audio_source || audios.Length <= 0) {
			return 0f;
		}
		AudioClip target = null;
		switch (sound_type) {
		case SoundType.SoundBallDispatcher:
			target = audios[0];
			break;
		case SoundType.SoundBallsSwap:
			target = audios[1];
			break;
		case SoundType.SoundReturnToLens:
			target = audios[2];
			break;
		case SoundType.SoundReady:
			target = audios[3];
			break;
		case SoundType.SoundGo:
			target = audios[4];
			break;
		case SoundType.SoundStrategy:
			target = audios[5];
			break;
		case SoundType.SoundMagicComboShooting:
			target = audios[6];
			break;
		case SoundType.SoundMagicDrag:
			target = audios[7];
			break;
		case SoundType.SoundMagicMagnet:
			target = audios[8];
			break;
		case SoundType.SoundMagicShuffle:
			target = audios[9];
			break;
		case SoundType.SoundHanuni:
			target = audios[10];
			break;
		default:
			break;
		}

		if (null == target) {
			return 0f;
		}

		// The fade starts before the one-shot, and the clip length is passed in so the background
		// comes back up once the effect has finished.
		if (stop_background_audio) {
			FadeAudio(target.length);
		}

		if (null != target) {
			audio_source.PlayOneShot(target, 1f);
		}

		return target.length;
	}
	
	public void StopAudio() {
		if (null != audio) {
			audio_source.Stop();
		}
	}

	public void PauseAudio() {
		if (null != audio) {
			audio_source.Pause();
		}
	}

	public void SetBackgroundAudio(AudioClip audio) {
		if (null == audio_background || null == audio) {
			return;
		}
		audio_background.clip = audio;
		audio_background.Play ();
	}
	
	public AudioClip GetBackgroundAudio() {
		if (null == audio_background) {
			return null;
		}
		return audio_background.clip;
	}
	
	public void ResetBackgroundAudio() {
		if (null == audio_background) {
			return;
		}

		if (null != default_audio_background) {
			audio_background.clip = default_audio_background;
			audio_background.Play ();
		}
	}

	void FadeAudio(float time = 1f) {
		StartCoroutine (VolumeFade (time));
	}

	IEnumerator VolumeFade(float time = 1f) {
		if (null == audio_background) {
			yield break;
		}
		audio_background.volume = 1;
		// The fade runs on ticks of time/30. For a 3 s clip, ticks are 0.1 s apart. In the first 1
		// s the volume drops 0.1 per tick. Between 1 s and 3 s it holds. After that it rises 0.1
		// per tick until it reaches 1 and the loop ends.
		float fade_time = time / 30f;
		float time_start = Time.time;

		while (true) {
			if(Time.time - time_start < time/3f ) {
				audio_background.volume -= 0.1f;
			}else if(Time.time - time_start >= time) {
				audio_background.volume += 0.1f;
			}

			// The check runs after the first decrement, so the volume of 1 set above does not end
			// the loop straight away.
			if(audio_background.volume >= 1f){
				break;
			}
			yield return new WaitForSeconds(fade_time);
		}
	}
}
