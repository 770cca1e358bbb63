using UnityEngine;

public class RotateObject : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    { 
        // Two degrees per frame about local forward, so the speed depends on frame rate.
        transform.Rotate(Vector3.forward, 2f);
	}
}
