/*
 * Colours its sprite and a burst of particles after its first child's sprite colour.
 */
using UnityEngine;
public class makeHexa_EffectScript : MonoBehaviour
{
    [SerializeField]

    private GameObject particlePrefab;

    public void changeColor()
    {
        // The object needs at least one child with a SpriteRenderer.
        GetComponent<SpriteRenderer>().color = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
    }
    public void initCrash()
    {
        Transform obj = Instantiate(particlePrefab, transform.position, Quaternion.Euler(90f, 0f, 0f)).GetComponent<Transform>();
        ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
        // Only the first two particle systems found are tinted, so the prefab must contain at
        // least two.
        for (int i = 0; i < 2; i++)
        {
            var shape = particles[i].main;
            shape.startColor = new ParticleSystem.MinMaxGradient(transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        }
    }
}
