using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Both lifecycle methods are empty, so this component has no behaviour.
/// </summary>
public class shop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
