/*
 * HeroSource subclass holding a blast prefab; Start and Update do nothing.
 */
using UnityEngine;

public class FireballSource : HeroSource {
    public GameObject blastPrefab;

    void Start () {
        
    }

    void Update () {
        
    }
}
