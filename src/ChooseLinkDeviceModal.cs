using UnityEngine.UI;
using UnityEngine;

public class ChooseLinkDeviceModal : MonoBehaviour {

    private Button LinkAndroid;
    private Button LinkOther;

    // Use this for initialization
    void Start () {
        // GameObject.Find only finds active objects, so an inactive or renamed button makes the
        // GetComponent call throw here.
        LinkAndroid = GameObject.Find ("LinkAndroid").GetComponent<Button> ();
        LinkOther = GameObject.Find ("LinkOther").GetComponent<Button> ();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
