/*
 * On Awake, each non-null picture gets a random name and a random turn about Z.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CompareMinigame : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        foreach(GameObject picture in _pictures)
        {
            if (picture != null)
            {
                picture.name = "pic_" + UnityEngine.Random.value;
                // A random value times 1000, mod 4, gives 0 to 3, so the angle is 0, 90, 180 or
                // 270.
                int angle = ((int)(UnityEngine.Random.value * 1000f) % 4) * 90;
                picture.transform.eulerAngles = new Vector3(0, 0, angle);
            }
        }
    }

    [SerializeField]
    private List<GameObject> _pictures;
}
