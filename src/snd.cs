/*
 * Holds public fields for a clip array, several scene objects and an index; Start and inittime
 * have empty bodies.
 */
using UnityEngine;

public class snd : MonoBehaviour
{
    public AudioClip[] a;
    public GameObject control;
    public GameObject play;
    public GameObject timer;
    public GameObject duration;
    public int i;
    // Use this for initialization
    void Start()
    {

    }

    public void inittime()
    {

    }

}
