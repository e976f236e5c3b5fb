using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Places a newly spawned bomb into the first of slots 1 to 3 that is empty or holds a non-bomb
/// piece, falling back to slot 1.
/// </summary>
public class TrianleBoomMove : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        int indexPos = -1;
        for (int i = 1; i < GameController.instance.gridPos.Length; i++)
        {
            if (GameController.instance.gridPos[i].childCount > 1)
            {
                TrianleController obj = GameController.instance.gridPos[i].GetChild(1).GetComponent<TrianleController>();
                if (!obj.checkIsBoom())
                {
                    indexPos = i;
                    break;
                }
            }
            else
            {
                indexPos = i;
                break;
            }

        }
        if (indexPos == -1)
        {
            indexPos = 1;
        }
        iTween.MoveTo(gameObject, iTween.Hash("position", GameController.instance.gridPos[indexPos].position, "time", 1));

        // When it lands beyond slot 1 on a slot that holds a piece, that slot's rotation and its
        // piece move to slot 0 so the bomb can take the slot.
        if (indexPos > 1 && GameController.instance.gridPos[indexPos].childCount > 1)
        {
            GameController.instance.gridPos[0].GetComponent<TrianleRotation>().Rotation1 = GameController.instance.gridPos[indexPos].GetComponent<TrianleRotation>().Rotation1;

            GameController.instance.gridPos[indexPos].GetChild(1).SetParent(GameController.instance.gridPos[0]);
            GameController.instance.gridPos[0].GetChild(1).localPosition = new Vector3(0, 0, 0);
        }

        GetComponent<TrianleController>().index = indexPos;
        transform.parent = GameController.instance.gridPos[indexPos];
        UIManager.Instance.inGamePanelUI.WasLoadBoom = false;
        // The bomb slot is reset to no rotation after its old value was copied to slot 0.
        GameController.instance.gridPos[indexPos].GetComponent<TrianleRotation>().Rotation1 = 0f;

    }
}
