/*
 * Drives the game's sound toggle button and plays named sound effects. The on/off flag lives in
 * _soundOn and is saved under the "Sound" key in PlayerPrefs. SwitchSound keeps the button
 * sprites, the saved value and the global listener volume in step with that flag. PlaySE then uses
 * the same flag as its volume scale, so muted effects play silently.
 */
using UnityEngine;
using UnityEngine.UI;


public class AudioManager : Singleton<AudioManager>
{
    public GameObject Sound;
    public Sprite SoundOn;
    public Sprite SoundOnPress;
    public Sprite SoundOff;
    public Sprite SoundOffPress;
    public AudioListener AL;
	public AudioSource audio;
	public AudioClip Death; 
	public AudioClip Bomb;
	public AudioClip Box;
	public AudioClip Collect;
	public AudioClip Jar;
    private int _soundOn;
    private SpriteState _spriteState = new SpriteState();

    void Start()
    {
        _spriteState = Sound.GetComponent<Button>().spriteState;
        // A missing key reads as 0, so a first launch starts with sound off.
        _soundOn = PlayerPrefs.GetInt("Sound");
        // Two toggles return the flag to the saved value while applying its visuals. A saved 0
        // becomes 1, then 0 again.
        SwitchSound();
        SwitchSound();
    }

    public void SwitchSound()
    {
        if (_soundOn == 0)
        {
            Sound.GetComponent<Image>().sprite = SoundOn;
            _spriteState.pressedSprite = SoundOnPress;
            _soundOn = 1;
        }
        else
        {
            Sound.GetComponent<Image>().sprite = SoundOff;
            _spriteState.pressedSprite = SoundOffPress;
            _soundOn = 0;
        }
        Sound.GetComponent<Button>().spriteState = _spriteState;
        PlayerPrefs.SetInt("Sound", _soundOn);
        // The 0/1 flag maps directly to a muted or full master volume.
        AudioListener.volume = _soundOn;
    }
	/// <summary>
	/// Any name other than the five listed plays nothing.
	/// </summary>
	public void PlaySE(string name)
	{
		if(name == "Death")
		{
			audio.PlayOneShot(Death,_soundOn);
		}else if(name == "Bomb")
		{
			audio.PlayOneShot(Bomb,_soundOn);
		}else if(name == "Box")
		{
			audio.PlayOneShot(Box,_soundOn);
		}else if(name=="Collect")
		{
			audio.PlayOneShot(Collect,_soundOn);
		}else if(name=="Jar")
		{
			audio.PlayOneShot(Jar,_soundOn);
		}
	}
}
