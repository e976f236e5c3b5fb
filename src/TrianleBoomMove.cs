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
        int p = -1;
        for (int i = 1; i < 4; i++)
        {
            if (GameController.instance.gridPos[i].childCount > 1)
            {
                TrianleController obj = GameController.instance.gridPos[i].GetChild(1).GetComponent<TrianleController>();
                if (!obj.checkIsBoom())
                {
                    p = i;
                    break;
                }
            }
            else
            {
                p = i;
                break;
            }

        }
        if (p == -1)
        {
            p = 1;
        }
        iTween.MoveTo(gameObject, iTween.Hash("position", GameController.instance.gridPos[p].position, "time", 1));

        // When it lands beyond slot 1 on a slot that holds a piece, slot p's rotation and that
        // piece move to slot 0 so the bomb can take slot p.
        if (p > 1 && GameController.instance.gridPos[p].childCount > 1)
        {
            GameController.instance.gridPos[0].GetComponent<TrianleRotation>().Rotation1 = GameController.instance.gridPos[p].GetComponent<TrianleRotation>().Rotation1;

            GameController.instance.gridPos[p].GetChild(1).SetParent(GameController.instance.gridPos[0]);
            GameController.instance.gridPos[0].GetChild(1).localPosition = new Vector3(0, 0, 0);
        }

        GetComponent<TrianleController>().index = p;
        transform.parent = GameController.instance.gridPos[p];
        UIManager.Instance.inGamePanelUI.WasLoadBoom = false;
        // The bomb slot is reset to no rotation after its old value was copied to slot 0.
        GameController.instance.gridPos[p].GetComponent<TrianleRotation>().Rotation1 = 0f;

    }
}
