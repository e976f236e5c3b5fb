/*
 * Runs the pause panel. On enable it shows the music and sound toggle sprites from the stored
 * settings, and its buttons resume, restart, open the shop or go home, each closing the pause
 * panel through UIManager. The toggle buttons flip DataPrefab.Music or DataPrefab.Sound, save the
 * new value and swap the matching sprite; the music toggle also stops or starts the background
 * track.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class PausepanelUI : MonoBehaviour,IPointerClickHandler
{
    //0 music 1 sound
    [SerializeField]
    private Sprite[] spriteSoundButton;
    /// <summary>
    /// spriteSoundButton holds four sprites: 0 and 1 are music on and off, 2 and 3 are sound on and
    /// off.
    /// </summary>
    [SerializeField]
    private Image[] img;

	void OnEnable ()
	{
        if (DataPrefab.Music)
        {
            img[0].sprite = spriteSoundButton[0];
        }else
        {
            img[0].sprite = spriteSoundButton[1];
        }
        if (DataPrefab.Sound)
        {
            img[1].sprite = spriteSoundButton[2];
        }
        else
        {
            img[1].sprite = spriteSoundButton[3];
        }
    }
	
	public void btnResume()
	{
		SoundManager.Play_Click();
		UIManager.Instance.activePausePanelUI(false);
	}
	public void btnMainMenu()
	{
		SoundManager.Play_Click();
		UIManager.Instance.activePausePanelUI(false);
		// The home panel opens 1 s after the pause panel closes, with a second click sound.
		Invoke("loadHomeMenu", 1);
	}

	void loadHomeMenu()
	{
        SoundManager.Play_Click();
        UIManager.Instance.activeHomePanelUI(true);
	}

	public void btnRestart()
	{
		SoundManager.Play_Click();
		GameController.instance.onStartGameClick();
		UIManager.Instance.activePausePanelUI(false);
	}
	public void btnShop()
	{
		SoundManager.Play_Click();
		UIManager.Instance.activeShopUI(true);
		UIManager.Instance.activePausePanelUI(false);
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only a click on the panel's own object, named PausePanelUI, closes it; clicks on objects
        // with other names do not.
        if (eventData.pointerEnter.name == "PausePanelUI")
        {
            // Closes through the in-game panel's btnPauseClick, which plays the click sound.
            UIManager.Instance.inGamePanelUI.btnPauseClick(false);
        }  
    }
    public void btnClose()
    {
        UIManager.Instance.inGamePanelUI.btnPauseClick(false);
    }
    public void btnSetSoundClick()
    {
        SoundManager.Play_Click();
        if (DataPrefab.Sound)
        {
            img[1].sprite = spriteSoundButton[3];
            DataPrefab.SaveSound(false);
        }
        else
        {
            img[1].sprite = spriteSoundButton[2];
            DataPrefab.SaveSound(true);
        }
    }
    public void btnSetMusicClick()
    {
        SoundManager.Play_Click();
        if (DataPrefab.Music)
        {
            // Turning music off stops the track before saving; turning it on saves before starting
            // the track.
            SoundManager.Stop_Bg();
            img[0].sprite = spriteSoundButton[1];
            DataPrefab.SaveMusic(false);
        }else
        {
            img[0].sprite = spriteSoundButton[0];
            DataPrefab.SaveMusic(true);
            SoundManager.Play_Bg();
        }
    }
}
