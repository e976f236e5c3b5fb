using UnityEngine;

public class SpecialPrefabScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Flies to the special-piece icon over one second.
        iTween.MoveTo(gameObject, iTween.Hash("position", UIManager.Instance.inGamePanelUI.imgSpecial.rectTransform.position, "time", 1));
    }
}
