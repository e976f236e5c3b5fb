using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Draggable triangle piece; while moving it tracks the nearest valid grid cell in nearChild_num,
/// with -1 meaning none.
/// </summary>
public class Trianle : MonoBehaviour
{

    [SerializeField]
    private bool isUp;

    [SerializeField]
    private bool isSpecial;

    public bool isBoom;

    private bool move;

    private bool correct;

    private int nearChild_num;

    private int color_num = -1;

    void Start()
    {
        nearChild_num = -1;
        correct = false;
    }

    void Update()
    {
        moveUpdate();
    }

    public void setIsUp()
    {
        isUp = !isUp;
    }

    private void moveUpdate()
    {
        if (move)
        {
            // Special pieces snap a half-transparent highlight to any text cell within 0.4 units
            // and hide it between 0.4 and 0.6 units.
            if (isSpecial)
            {
                for (int i = 0; i < GameController.inst.gridText.Length; i++)
                {
                    if (Vector2.Distance(transform.position, GameController.inst.gridText[i].transform.position) < 0.4f)
                    {
                        if (i != nearChild_num)
                        {
                            nearChild_num = i;
                            GameController.inst.specialSprite.parent = GameController.inst.gridText[i].transform;
                            GameController.inst.specialSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.588235294f);
                            GameController.inst.specialSprite.localPosition = Vector3.zero;
                        }

                    }
                    else if (Vector2.Distance(transform.position, GameController.inst.gridText[i].transform.position) < 0.6f)
                    {
                        if (nearChild_num != -1)
                        {
                            nearChild_num = -1;
                            GameController.inst.specialSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                        }

                    }
                }
            }
            else if (isBoom)
            {
                // Bomb pieces pick the closest cell; the current one is skipped, so while resting
                // on a cell min comes from its neighbours.
                float min = 1000;
                for (int i = 0; i < GameController.inst.gridList.Length; i++)
                {

                    if (Vector2.Distance(transform.position, GameController.inst.gridList[i].transform.position) < min && i != nearChild_num)
                    {
                        min = Vector2.Distance(transform.position, GameController.inst.gridList[i].transform.position);
                        nearChild_num = i;
                    }

                }
                // Within one unit the bomb marker is parented to that cell and flipped to match an
                // upward or downward cell.
                if (min < 1)
                {
                    GameController.inst.boomSprite.parent = GameController.inst.gridList[nearChild_num].transform;
                    GameController.inst.boomSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.549019623f);
                    GameController.inst.boomSprite.localPosition = Vector3.zero;
                    if (GameController.inst.gridList[nearChild_num].isUp)
                    {
                        GameController.inst.boomSprite.localScale = new Vector3(GameController.inst.boomSprite.localScale.x, -GameController.inst.boomSprite.localScale.x, 0f);
                    }
                    else
                    {
                        GameController.inst.boomSprite.localScale = new Vector3(GameController.inst.boomSprite.localScale.x, GameController.inst.boomSprite.localScale.x, 0f);
                    }
                }

                else
                {
                    nearChild_num = -1;
                    min = 1000;
                    GameController.inst.boomSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                }
            }

            else
            {
                for (int i = 0; i < GameController.inst.gridList.Length; i++)
                {
                    // Ordinary pieces only consider cells of the same orientation.
                    if (isUp == GameController.inst.gridList[i].isUp)
                    {
                        if (Vector2.Distance(transform.position, GameController.inst.gridList[i].transform.position) < 0.4f)
                        {
                            if (i != nearChild_num)
                            {
                                // An empty cell, colourIndex -1, makes the drop correct; the
                                // previous cell's hover colour is cleared first.
                                if (GameController.inst.gridList[i].colorIndex == -1)
                                {
                                    correct = true;
                                    if (nearChild_num != -1)
                                    {
                                        GameController.inst.gridBg.setColorOver(nearChild_num, 0);
                                    }
                                    nearChild_num = i;
                                }
                                else
                                {
                                    // Over an occupied cell the drop is invalid and any previous
                                    // target is released.
                                    correct = false;
                                    if (nearChild_num != -1)
                                    {
                                        GameController.inst.gridBg.setColorOver(nearChild_num, 0);
                                        nearChild_num = -1;
                                    }
                                }
                            }


                        }
                        else if (nearChild_num != -1 && Vector2.Distance(transform.position, GameController.inst.gridList[nearChild_num].transform.position) > 0.4f)
                        {
                            correct = false;
                        }
                    }

                }
            }
        }


    }

    public int Color_num
    {
        get { return color_num; }
        set { color_num = value; }
    }


    public int Child_num
    {
        get { return nearChild_num; }
        set { nearChild_num = value; }
    }

    public bool Correct
    {
        get { return correct; }
        set { correct = value; }
    }

    public bool Move
    {
        get { return move; }
        set { move = value; }
    }

    /// <summary>
    /// n must be a valid index into DataManager.colors.
    /// </summary>
    public void setColor(int n)
    {
        color_num = n;
        GetComponent<SpriteRenderer>().color = DataManager.colors[n];
    }

}
