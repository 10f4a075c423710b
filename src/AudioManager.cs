/*
 * Gathers the sound sources under two child objects and plays one music track at a time. Effect
 * and music volumes are kept in static fields, so they carry across scene loads. Awake fills the
 * arrays, then Start copies the stored volumes into the sliders and sources before starting the
 * first track.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {
	public int startMusic;

	private AudioSource[] sfx;
	private AudioSource[] music;

	public Slider slider_sfx;
	public Slider slider_music;
	
	public static float tempsfxvolume;
	public static float tempmusicvolume;
	
	void Awake () {
		// Child 0 holds the effect sources and child 1 holds the music sources. Each array index
		// is the sibling order, and callers of PlaySFX and PlayMusic pass that index.
		sfx = new AudioSource[this.transform.GetChild(0).childCount];
		for(int i=0;i<sfx.Length;i++)
		{
			sfx[i] = this.transform.GetChild(0).GetChild(i).GetComponent<AudioSource>();
		}
		
		music = new AudioSource[this.transform.GetChild(1).childCount];
		for(int i=0;i<music.Length;i++)
		{
			music[i] = this.transform.GetChild(1).GetChild(i).GetComponent<AudioSource>();
		}
		
		if(FindObjectOfType<GameMode>().mode == GameMode.Mode.Debug)
		{
			tempmusicvolume = 1;
			tempsfxvolume = 1;
		}
		
	}
	
	void Start () {
		if(slider_sfx != null)
		{
			slider_sfx.value = tempsfxvolume;
		}
		if(slider_music != null)
		{
			slider_music.value = tempmusicvolume;
		}
		
		VolumeMusic();
		VolumeSFX();
		PlayMusic(startMusic);
	}
	public void PlaySFX(int index)
	{
		sfx[index].Play();
	}
	public void PlayMusic(int index)
	{
		// A track that is already playing is left alone, so repeat calls do not restart it.
		// Otherwise every other music source is paused.
		if(music[index].isPlaying) return;

		for(int i=0;i<music.Length;i++)
		{
			if(i==index)
			{
				music[index].Play();
			}
			else {
				PauseMusic(i);
			}
		}
	}
	public void PauseMusic(int index)
	{
		music[index].Pause();
	}
	
	public void VolumeSFX()
	{
		if(slider_sfx != null)
		{
			for(int i=0;i<sfx.Length;i++)
			{
				sfx[i].volume = Mathf.Clamp01(slider_sfx.value);
			}
			tempsfxvolume = Mathf.Clamp01(slider_sfx.value);
		}
		else {
			for(int i=0;i<sfx.Length;i++)
			{
				sfx[i].volume = tempsfxvolume;
			}
		}
	}
	public void VolumeMusic()
	{
		if(slider_music != null)
		{
			for(int i=0;i<music.Length;i++)
			{
				// Music plays at half the slider level, while the stored value keeps the full
				// level: a slider at 0.8 gives a volume of 0.4 and stores 0.8.
				music[i].volume = Mathf.Clamp01(slider_music.value)*0.5f;
			}
			tempmusicvolume = Mathf.Clamp01(slider_music.value);
		}
		else {
			for(int i=0;i<music.Length;i++)
			{
				music[i].volume = tempmusicvolume*0.5f;
			}
		}
	}
}
