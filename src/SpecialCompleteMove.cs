/*
 * Flies its object to the centre of the in-game panel while doubling its scale over one second,
 * then spawns particlePrefab at its current position after delayTime seconds.
 */
using UnityEngine;

public class SpecialCompleteMove : MonoBehaviour
{
    [SerializeField]
    private GameObject particlePrefab;

    [SerializeField]
    private float delayTime = 1f;

    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", UIManager.Instance.inGamePanelUI.center.position, "time", 1));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2, 2, 2), "time", 1));
        Invoke("instanceSpecial", delayTime);
    }

    private void instanceSpecial()
    {
        Instantiate(particlePrefab, transform.position, Quaternion.identity);
    }
}
