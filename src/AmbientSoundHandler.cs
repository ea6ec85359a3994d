/*
 * Plays occasional wind gusts and, on request, a one-off shift cue, both through the same
 * AudioSource on this object. A countdown spaces the gusts out: Start sets the first one and each
 * gust resets it. Update only starts a gust when the source is idle, so a shift cue from
 * PlayShiftSound is never cut off by wind.
 */
using UnityEngine;

public class AmbientSoundHandler : MonoBehaviour
{
    private AudioSource wind;
    [SerializeField] AudioClip windSound;
    [SerializeField] AudioClip shiftSound;

    private float windTime;

    // Start is called before the first frame update
    void Start()
    {
        // The first gust comes 0 to 7 seconds after start.
        windTime = Random.Range(0f, 7f);
        wind = this.gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        windTime -= Time.deltaTime;

        if (windTime < 0 && !wind.isPlaying)
        {
            // The wind path never sets volume, so after PlayShiftSound the gusts keep its 0.75
            // volume.
            wind.clip = windSound;
            wind.pitch = Random.Range(0.8f, 1.2f);
            wind.panStereo = Random.Range(-0.2f, 0.2f);
            wind.Play();
            // The next gust comes 15 to 25 seconds after this one starts.
            windTime = Random.Range(15f, 25f);
        }
    }

    public void PlayShiftSound()
    {
        wind.clip = shiftSound;
        wind.volume = 0.75f;
        wind.pitch = 1f;
        wind.panStereo = 0f;
        wind.Play();
    }
}
