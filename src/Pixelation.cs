using UnityEngine;

public class Pixelation : MonoBehaviour {

    public RenderTexture renderTexture;

    void Start() {
        // Integer aspect: 1920x1080 rounds 1.78 to 2, so a 256 wide texture becomes 512. A tall
        // portrait screen would round to 0, so the aspect is at least 1.
        int aspect = Mathf.Max(1, Mathf.RoundToInt((float)Screen.width / Screen.height));
        renderTexture.width = NearestSuperiorPowerOf2(renderTexture.width * aspect);
        Debug.Log("(Pixelation)(Start)renderTexture.width: " + renderTexture.width);
    }

    void OnGUI() {
        // Higher depth draws behind GUI elements with lower depth.
        GUI.depth = 20;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), renderTexture);
    }

    /// <summary>
    /// Rounds up to a power of two, e.g. 300 gives 512; exact powers stay, though float logs may
    /// push them up.
    /// </summary>
    int NearestSuperiorPowerOf2(int n) {
        return (int)Mathf.Pow(2, Mathf.Ceil(Mathf.Log(n) / Mathf.Log(2)));
    }
}
