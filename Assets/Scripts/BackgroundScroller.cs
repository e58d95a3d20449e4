/*
 * Scrolls a mesh's texture sideways once the level has run startTimeSec seconds, by shifting every
 * UV x coordinate each frame.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour {

    public int startTimeSec;
    public float scrollSpeed;
    private Mesh background;

    void Start () {
        background = GetComponent<MeshFilter>().mesh;
    }

    void Update() {
        if (Time.timeSinceLevelLoad < startTimeSec) {
            return;
        }

        // Mesh.uv returns a copy, so the array is edited and then assigned back.
        Vector2[] uv = background.uv;

        for (int i = 0; i < uv.Length; ++i) {
            uv[i].x += Time.deltaTime * scrollSpeed;
        }

        background.uv = uv;
    }
}
