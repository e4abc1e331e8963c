using UnityEngine;


/// <summary>
/// Only stores an inspector-assigned list of audio clips.
/// </summary>
public class sndlist : MonoBehaviour {

	public AudioClip[] s;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
