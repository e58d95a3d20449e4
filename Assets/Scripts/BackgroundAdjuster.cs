/*
 * Scales this object by the zStretch that FieldOfViewControl computes in its Awake, which runs
 * before any Start.
 */
using UnityEngine;

public class BackgroundAdjuster : MonoBehaviour {

    void Start() {
        transform.localScale = transform.localScale * FieldOfViewControl.zStretch;
    }
}
