using UnityEngine;
public class imgHammerScript : MonoBehaviour
{

    [SerializeField]

    private GameObject particlePrefab;

    void OnMouseDown()
    {
        SoundManager.Play_Hammer();
        // The grid index is read from the parent's name, which must end in "(n)"; for "Grid (12)"
        // open is 5 and the substring of length 2 gives 12. A name without a number there makes
        // int.Parse throw.
        int open = transform.parent.name.IndexOf('(');
        int id = int.Parse(transform.parent.name.Substring(open + 1, transform.parent.name.Length - (open + 2)));
        Transform obj = Instantiate(particlePrefab, transform.position, Quaternion.Euler(0f, 0f, 0f)).GetComponent<Transform>();
        ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
        // Assumes the prefab holds at least two particle systems; only the first two are tinted.
        for (int i = 0; i < 2; i++)
        {
            var shape = particles[i].main;
            shape.startColor = new ParticleSystem.MinMaxGradient(DataManager.listColor[GameController.instance.grids[id].colorIndex]);
        }
        // For a downward cell the second system is flattened and mirrored on y so the effect
        // matches the triangle's orientation.
        if (!GameController.instance.grids[id].isUp)
        {
            particles[1].transform.localScale = new Vector3(particles[1].transform.localScale.x, 0f, -particles[1].transform.localScale.z);
            particles[1].transform.localPosition = new Vector3(particles[1].transform.localPosition.x, -particles[1].transform.localPosition.y, particles[1].transform.localPosition.z);
        }
        // The colour must be read from grids above before it is cleared here to -1.
        GameController.instance.gridBg.setColor(id, 0);
        GameController.instance.setColorIndex(id, -1);
        GameController.instance.destroyBgNext(id);
        // The price is charged, then doubled for the next use, so successive hammers cost 1x, 2x,
        // 4x the base.
        DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin - DataPrefab.HammerPrice);
        UIManager.Instance.inGamePanelUI.AddTotalCoin();
        DataPrefab.SaveHammerPrice(DataPrefab.HammerPrice * 2);
        UIManager.Instance.inGamePanelUI.setHammerText(DataPrefab.HammerPrice);
        // Hiding the hammer icon ends the power-up; it only fires again once something reactivates
        // it.
        transform.gameObject.SetActive(false);
    }

}
