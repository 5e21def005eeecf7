using UnityEngine;

public class MasterVolume : MonoBehaviour
{
    /// <summary>
    /// Inspector clamps to 0–1, but SetVolume does not.
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField] private float masterVolume = 1f;
    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame so inspector edits take effect live.
        AudioListener.volume = masterVolume;
    }

    public void SetVolume(float vol)
    {
        masterVolume = vol;
    }
}
