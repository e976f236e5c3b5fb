/*
 * Handles the home screen's buttons, sound and music switches, and a settings toggle that slides
 * out two button groups with a fade. The iTween animations call back UpdateMove and
 * unactiveBtnDislay by method name, so those names must not change. Saved DataPrefab settings
 * decide which switch sprites appear.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class HomePanelUI : MonoBehaviour
{
	[SerializeField] Transform setGroup;
	[SerializeField]Transform menuButton;
	[SerializeField]Sprite[] settingSprites;
	[SerializeField]Image[] settingImages;
	/// <summary>
	/// Filled in Awake from the children of setGroup and menuButton; OnEnable and UpdateMove need
	/// at least two images in each.
	/// </summary>
	Image[] setGroupImages;
	Image[] menuButtonImages;

	public void btnPlay()
	{
		// Invoke finds onStart by name and runs it half a second later.
		Invoke("onStart",.5f);
	}
	public void setLang()
	{
		// Only clears the cached texts; strings change on the next GameLanguage lookup.
		GameLanguage.setLan ();
	}

	void onStart()
	{
		GlobalFunction.showBannerAds(true);
		GameController.instance.onStartGameClick();
	}

	void Awake()
	{	
		setGroupImages = setGroup.GetComponentsInChildren<Image> ();
		menuButtonImages =menuButton.GetComponentsInChildren<Image> ();
	}
	void OnEnable()
	{
		// Every enabling starts collapsed: both groups hidden at their origin, with the first two
		// images fully transparent.
		setGroup.gameObject.SetActive(false);
		menuButton.gameObject.SetActive(false);
		menuButton.localPosition = Vector2.zero;
		setGroup.localPosition = Vector2.zero;

		setGroupImages[0].color = new Color(setGroupImages[0].color.r, setGroupImages[0].color.g, setGroupImages[0].color.b, 0);
		setGroupImages[1].color = new Color(setGroupImages[1].color.r, setGroupImages[1].color.g, setGroupImages[1].color.b, 0);

		menuButtonImages[0].color = new Color(menuButtonImages[0].color.r, menuButtonImages[0].color.g, menuButtonImages[0].color.b, 0);
		menuButtonImages[1].color = new Color(menuButtonImages[1].color.r, menuButtonImages[1].color.g, menuButtonImages[1].color.b, 0);

	}
	public void btnRate()
	{
		GlobalFunction.rateButton();
	}
	public void btnMore()
	{
		GlobalFunction.moreGameButton();
	}

	public void btnShop()
	{
		SoundManager.Play_Click();
		UIManager.Instance.activeShopUI(true);
	}
	public void btnSettingClick()
	{
		SoundManager.Play_Click();
		if(!setGroup.gameObject.activeSelf)
		{
			setGroup.gameObject.SetActive(true);
			// Expanding slides setGroup to local y 120 and menuButton to 240 over 0.3 seconds,
			// while a 0 to 100 value tween fades the images in.
			iTween.MoveTo (setGroup.gameObject, iTween.Hash ("y",120, "islocal",true, "time", 0.3f));

			menuButton.gameObject.SetActive(true);
			iTween.MoveTo (menuButton.gameObject, iTween.Hash ("y",240, "islocal",true,"time", 0.3f));
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to",100, "onupdate", "UpdateMove", "onupdatetarget", this.gameObject, "time",0.3f));
			if(DataPrefab.Music)
			{
				// Sprites 0 and 1 mark music on and off; sprites 2 and 3 mark sound on and off.
				settingImages[0].sprite=settingSprites[0];
			}else
			{
				settingImages[0].sprite=settingSprites[1];
			}
			if(DataPrefab.Sound)
			{
				settingImages[1].sprite=settingSprites[2];
			}else
			{
				settingImages[1].sprite=settingSprites[3];
			}
		}else
		{
			// Collapsing reverses both tweens. Each tween calls unactiveBtnDislay when it ends,
			// and the second call only hides the groups again.
			iTween.MoveTo (setGroup.gameObject, iTween.Hash ("y",0, "islocal",true, "oncomplete","unactiveBtnDislay" ,"oncompletetarget",this.gameObject,"time", 0.3f));

			iTween.MoveTo (menuButton.gameObject, iTween.Hash ("y",0, "islocal",true, "oncomplete","unactiveBtnDislay" ,"oncompletetarget",this.gameObject,"time", 0.3f));
			iTween.ValueTo(this.gameObject, iTween.Hash("from",100,"to",0,"onupdate","UpdateMove","onupdatetarget",this.gameObject,"time",0.3f));

		}
	}
	void unactiveBtnDislay()
	{
		setGroup.gameObject.SetActive(false);
		menuButton.gameObject.SetActive(false);
	}
	void UpdateMove(float valueOpacity)
	{
		// Maps the 0 to 100 value to alpha. The first image peaks at 25/255, about 0.1, and the
		// second at 1, so 50 gives about 0.049 and 0.5.
		setGroupImages[0].color = new Color(setGroupImages[0].color.r, setGroupImages[0].color.g, setGroupImages[0].color.b, valueOpacity*25/(255*100)); 
		setGroupImages[1].color = new Color(setGroupImages[1].color.r, setGroupImages[1].color.g, setGroupImages[1].color.b, valueOpacity*255/(255*100)); 

		menuButtonImages[0].color = new Color(menuButtonImages[0].color.r, menuButtonImages[0].color.g, menuButtonImages[0].color.b, valueOpacity*25/(255*100));
		menuButtonImages[1].color = new Color(menuButtonImages[1].color.r, menuButtonImages[1].color.g, menuButtonImages[1].color.b, valueOpacity*255/(255*100));

	}
	public void btnQuitGame()
	{
		SoundManager.Play_Click();
		Application.Quit ();
	}
	public void btnSetSoundClick()
	{
		SoundManager.Play_Click();
		if(DataPrefab.Sound)
		{
			settingImages[1].sprite=settingSprites[3];
			DataPrefab.SaveSound(false);
		}else
		{
			settingImages[1].sprite=settingSprites[2];
			DataPrefab.SaveSound(true);

		}
	}
	public void btnSetMusicClick()
	{
		SoundManager.Play_Click();
		if(DataPrefab.Music)
		{
			// Music stops before the setting is saved off, and the setting is saved on before
			// Play_Bg runs, so any check of DataPrefab.Music inside these calls sees the new
			// value.
			SoundManager.Stop_Bg();
			settingImages[0].sprite=settingSprites[1];
			DataPrefab.SaveMusic(false);
		}else
		{
			settingImages[0].sprite=settingSprites[0];
			DataPrefab.SaveMusic(true);
			SoundManager.Play_Bg();
		}
	}
	public void btnRankClick()
	{

		Debug.Log ("btnRankClick");
		// Showing the leaderboard is handed to GoogleplaygamesService.API.
		GoogleplaygamesService.API.callshowleaderboard();

	}
	}
