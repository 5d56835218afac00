/*
 * At Start, moves this object onto the level's car start point, copying its position and rotation.
 */
using UnityEngine;

public class HeroCarSpawn : MonoBehaviour {

    // Use this for initialization
    void Start() {
        transform.position = LevelProperty.instance.carStartPosition.position;
        transform.rotation = LevelProperty.instance.carStartPosition.rotation;
    }
}
