/*
 * Gives static play functions for the game's sound effects and background music, each backed by an
 * AudioSource on a named child object. Start looks up every child and fills the static fields, so
 * these functions may be called only after Start has run on a SoundManager in the scene; before
 * that the fields are null. Because the fields are static, a second SoundManager running Start
 * would replace them with its own children.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Static so callers need no reference to the instance; all of these are set in Start.
    /// </summary>
    private static AudioSource bg_audioSource;
    private static AudioSource click_audioSource;
    private static AudioSource hammer_audioSource;
    private static AudioSource colorChange_audioSource;
    private static AudioSource coin_audioSource;
    private static AudioSource del_audioSource;
    private static AudioSource theme_audioSource;
    private static AudioSource makeHexa_audioSource;
    private static AudioSource ring_audioSource;
    private static AudioSource rotation_audioSource;
    private static AudioSource trianle_audioSource;
    private static AudioSource trianleFall_audioSource;
    private static AudioSource bonus_audioSource;

    void Start()
    {
        // transform.Find matches child names exactly; a missing child returns null and the
        // GetComponent call on it then throws.
        bg_audioSource = transform.Find("bg").GetComponent<AudioSource>();
        click_audioSource = transform.Find("click").GetComponent<AudioSource>();
        hammer_audioSource = transform.Find("hammer").GetComponent<AudioSource>();
        colorChange_audioSource = transform.Find("colorChange").GetComponent<AudioSource>();
        coin_audioSource = transform.Find("coin").GetComponent<AudioSource>();
        del_audioSource = transform.Find("del").GetComponent<AudioSource>();
        theme_audioSource = transform.Find("theme").GetComponent<AudioSource>();
        makeHexa_audioSource = transform.Find("makeHexa").GetComponent<AudioSource>();
        ring_audioSource = transform.Find("ring").GetComponent<AudioSource>();
        rotation_audioSource = transform.Find("rotation").GetComponent<AudioSource>();
        trianle_audioSource = transform.Find("trianle").GetComponent<AudioSource>();
        trianleFall_audioSource = transform.Find("trianleFall").GetComponent<AudioSource>();
        bonus_audioSource = transform.Find("bonus").GetComponent<AudioSource>();
    }

    /// <summary>
    /// Background music follows Music; every other effect follows Sound.
    /// </summary>
    public static void Play_Bg()
    {
        // The Music setting is read at each call; turning it off later does not stop a playing
        // track, only Stop_Bg does.
        if (DataPrefab.Music)
            bg_audioSource.Play();
    }

    public static void Stop_Bg()
    {
        // The isPlaying check skips stopping a source that is already idle.
        if (bg_audioSource.isPlaying)
            bg_audioSource.Stop();
    }

    public static void Play_Click()
    {
        // Play restarts a source that is already playing, so rapid clicks cut the previous click
        // short.
        if (DataPrefab.Sound)
            click_audioSource.Play();
    }

    public static void Play_Hammer()
    {
        if (DataPrefab.Sound)
            hammer_audioSource.Play();
    }

    public static void Play_ColorChange()
    {
        if (DataPrefab.Sound)
            colorChange_audioSource.Play();
    }

    public static void Play_Coin()
    {
        if (DataPrefab.Sound)
            coin_audioSource.Play();
    }

    public static void Play_Del()
    {
        if (DataPrefab.Sound)
            del_audioSource.Play();
    }

    public static void Play_Theme()
    {
        // The theme sound follows the Sound setting, not Music.
        if (DataPrefab.Sound)
            theme_audioSource.Play();
    }

    public static void Play_MakeHexa()
    {
        if (DataPrefab.Sound)
            makeHexa_audioSource.Play();
    }

    public static void Play_Ring()
    {
        if (DataPrefab.Sound)
            ring_audioSource.Play();
    }

    public static void Play_Rotate()
    {
        if (DataPrefab.Sound)
            rotation_audioSource.Play();
    }

    public static void Play_Trianle()
    {
        if (DataPrefab.Sound)
            trianle_audioSource.Play();
    }

    public static void Play_TrianleFall()
    {
        if (DataPrefab.Sound)
            trianleFall_audioSource.Play();
    }

    public static void Play_Bonus()
    {
        if (DataPrefab.Sound)
            bonus_audioSource.Play();
    }
}
