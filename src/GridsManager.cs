using UnityEngine;

/// <summary>
/// Empty placeholder component; both Unity callbacks do nothing.
/// </summary>
public class GridsManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
