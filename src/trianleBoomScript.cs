using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Swaps the bomb sprite each frame: index 1 when held, 0 otherwise, so the array needs two
/// sprites.
/// </summary>
public class trianleBoomScript : MonoBehaviour
{
    [SerializeField]

    private Sprite[] boomTrianleSprite;

    private TrianleController trianleController;
    private SpriteRenderer mainSprite_render;

    // Start is called before the first frame update
    void Start()
    {
        trianleController = GetComponent<TrianleController>();
        // Takes the first SpriteRenderer found, which may be on this object itself before any
        // child.
        mainSprite_render = transform.GetComponentInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (trianleController.held)
        {
            mainSprite_render.sprite = boomTrianleSprite[1];
        }
        else
        {
            mainSprite_render.sprite = boomTrianleSprite[0];
        }
    }
}
