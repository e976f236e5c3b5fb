/*
 * Colours a row of background cells. While enabled it listens to GameController's start and pause
 * events, and on start it resets every cell to colour index 0. Each cell's child 0 holds an icon
 * and child 1 is toggled by activeHammer.
 */
using UnityEngine;

public class GridBg : MonoBehaviour
{
	[SerializeField] Transform[] bos;
	[SerializeField] Sprite[] icons;
	void OnEnable()
	{
		GameController.onStartGame+=GameController_onStartGame;
		GameController.onPauseGame+=GameController_onPauseGame;
	}

	/// <summary>
	/// Pairs with OnEnable, so a disabled object gets no events and handlers are never added twice.
	/// </summary>
	void OnDisable()
	{
		GameController.onStartGame-=GameController_onStartGame;
		GameController.onPauseGame-=GameController_onPauseGame;
	}

    private void GameController_onPauseGame()
	{
		for(int i = 0 ; i<bos.Length;i++)
		{
			if(DataPrefab.ShowIcon)
			{
				bos[i].GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName="Default";
			}
		}
	}

    void GameController_onStartGame ()
	{
		for(int i=0;i<bos.Length;i++)
		{
			setColor(i,0);
		}
	}
	public void setColorOver(int i,int index)
	{
		Color tempColor = DataManager.listColorText[index];
		// In game style 2, index 0 uses palette entry 7 instead, in both the text palette here and
		// setColor's palette.
		if(DataPrefab.StypeGame==2 && index ==0 )
		{
			tempColor = DataManager.listColorText[7];
		}
		bos[i].GetComponent<SpriteRenderer>().color=tempColor;

	}
	public void setColor(int i,int index)
	{
		Color tempColor = DataManager.listColor[index];
		if(DataPrefab.StypeGame==2 && index ==0 )
		{
			tempColor = DataManager.listColor[7];
		}
		bos[i].GetComponent<SpriteRenderer>().color=tempColor;
		if(DataPrefab.ShowIcon  && index!=0)
		{
			bos[i].GetChild(0).gameObject.SetActive(true);
			// Icons are offset by one, so index 0 has none: index 3 shows icons[2].
			bos[i].GetChild(0).GetComponent<SpriteRenderer>().sprite=icons[index-1];
		}else
		{
				
			// The sprite is updated even while icons are hidden, so a later showIcon shows the
			// right one.
			if(index!=0)
			{
				bos[i].GetChild(0).GetComponent<SpriteRenderer>().sprite=icons[index-1];
			}
			bos[i].GetChild(0).gameObject.SetActive(false);
		}
	}

	public void activeHammer(int i,bool active)
	{
		bos[i].GetChild(1).gameObject.SetActive(active);
		// While the hammer child is shown on the UI layer the icon is hidden; hiding the hammer
		// restores the icon on the Default layer.
		bos[i].GetChild(1).GetComponent<SpriteRenderer>().sortingLayerName="UI";
		if (!active) 
		{
			if(DataPrefab.ShowIcon)
			{
				bos[i].GetChild(0).gameObject.SetActive(true);
				bos[i].GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName="Default";
			}
		} else 
		{
			if(DataPrefab.ShowIcon)
			{
				bos[i].GetChild(0).gameObject.SetActive(false);
			}	
		}
	
	}
	public void showIcon(int i,bool active)
	{
		bos[i].GetChild(0).gameObject.SetActive(active);
	}
	public void activeGrid(int i , bool active)
	{
		bos[i].gameObject.SetActive(active);
	}
}
