/*
 * Tracks a draggable triangle piece while Move is true and chooses which board cell it would drop
 * into. Each frame moveUpdate scans GameController's cells by distance. A special piece highlights
 * a point in hexaNodes, a bomb highlights the nearest grid cell, and a plain piece looks for an
 * empty cell facing the same way. The chosen index is kept in Child_num, and for plain pieces
 * Correct holds whether the drop is allowed; outside code reads and resets both through the public
 * properties.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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

    /// <summary>
    /// -1 means no colour has been set yet.
    /// </summary>
    private int color_num = -1;

    void Start()
    {
        // -1 means no cell is chosen; every branch of moveUpdate treats this value as its empty
        // state.
        nearChild_num = -1;
        correct = false;
    }

    void Update()
    {
        moveUpdate();
    }

    public void setIsUp()
    {
        // Flips which way the piece points; plain pieces only accept cells whose isUp matches.
        isUp = !isUp;
    }

    private void moveUpdate()
    {
        if (move)
        {
            // Special pieces snap a half-transparent highlight to any inner point within 0.4 units
            // and hide it once that cell is between 0.4 and 0.6 units away.
            if (isSpecial)
            {
                for (int i = 0; i < GameController.instance.hexaNodes.Length; i++)
                {
                    if (Vector2.Distance(transform.position, GameController.instance.hexaNodes[i].transform.position) < 0.4f)
                    {
                        if (i != nearChild_num)
                        {
                            nearChild_num = i;
                            // The shared specialSprite is reparented to the node and its local
                            // position zeroed, which centres the half-transparent highlight on
                            // that node.
                            GameController.instance.specialSprite.parent = GameController.instance.hexaNodes[i].transform;
                            GameController.instance.specialSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.588235294f);
                            GameController.instance.specialSprite.localPosition = Vector3.zero;
                        }

                    }
                    else if (Vector2.Distance(transform.position, GameController.instance.hexaNodes[i].transform.position) < 0.6f)
                    {
                        // Between 0.4 and 0.6 units only the currently chosen node is hidden;
                        // nodes beyond 0.6 leave the highlight as it is.
                        if (nearChild_num == i)
                        {
                            nearChild_num = -1;
                            GameController.instance.specialSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                        }

                    }
                }
            }
            else if (isBoom)
            {
                // Bomb pieces pick the closest cell.
                float min = 1000;
                // The nearest cell is taken whichever way it faces.
                for (int i = 0; i < GameController.instance.grids.Length; i++)
                {

                    if (Vector2.Distance(transform.position, GameController.instance.grids[i].transform.position) < min)
                    {
                        min = Vector2.Distance(transform.position, GameController.instance.grids[i].transform.position);
                        nearChild_num = i;
                    }

                }
                // Only a nearest cell under 1 unit away gets the highlight; a nearest distance of
                // 0.7 shows it, while 1.2 clears the choice to -1.
                if (min < 1)
                {
                    GameController.instance.boomSprite.parent = GameController.instance.grids[nearChild_num].transform;
                    GameController.instance.boomSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.549019623f);
                    GameController.instance.boomSprite.localPosition = Vector3.zero;
                    // Upward cells get a negated y scale so the sprite flips to match; both
                    // branches build y from x, which undoes an earlier flip.
                    if (GameController.instance.grids[nearChild_num].isUp)
                    {
                        GameController.instance.boomSprite.localScale = new Vector3(GameController.instance.boomSprite.localScale.x, -GameController.instance.boomSprite.localScale.x, 0f);
                    }
                    else
                    {
                        GameController.instance.boomSprite.localScale = new Vector3(GameController.instance.boomSprite.localScale.x, GameController.instance.boomSprite.localScale.x, 0f);
                    }
                }

                else
                {
                    nearChild_num = -1;
                    min = 1000;
                    GameController.instance.boomSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                }
            }

            else
            {
                for (int i = 0; i < GameController.instance.grids.Length; i++)
                {
                    // Only cells facing the same way as the piece are candidates.
                    if (isUp == GameController.instance.grids[i].isUp)
                    {
                        if (Vector2.Distance(transform.position, GameController.instance.grids[i].transform.position) < 0.4f)
                        {
                            if (i != nearChild_num)
                            {
                                // colorIndex -1 marks an empty cell: the drop is allowed, and the
                                // previous cell is passed to setColorOver with 0 before the new
                                // index is taken.
                                if (GameController.instance.grids[i].colorIndex == -1)
                                {
                                    correct = true;
                                    if (nearChild_num != -1)
                                    {
                                        GameController.instance.gridBg.setColorOver(nearChild_num, 0);
                                    }
                                    nearChild_num = i;
                                }
                                else
                                {
                                    // An occupied cell within range disallows the drop and drops
                                    // the current choice.
                                    correct = false;
                                    if (nearChild_num != -1)
                                    {
                                        GameController.instance.gridBg.setColorOver(nearChild_num, 0);
                                        nearChild_num = -1;
                                    }
                                }
                            }


                        }
                        else if (nearChild_num != -1 && Vector2.Distance(transform.position, GameController.instance.grids[nearChild_num].transform.position) > 0.4f)
                        {
                            // Moving more than 0.4 from the chosen cell makes Correct false but
                            // keeps Child_num, so callers must check Correct and not only the
                            // index.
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


    /// <summary>
    /// Indexes grids or hexaNodes depending on the piece type; -1 when none is chosen.
    /// </summary>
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
    /// n must be a valid index into DataManager.listColor.
    /// </summary>
    public void setColor(int n)
    {
        // Color_num keeps the index so the colour can be read back without the sprite.
        color_num = n;
        GetComponent<SpriteRenderer>().color = DataManager.listColor[n];
    }

}
