using UnityEngine;

/// <summary>
/// Holds only the kinds field. Start and Update do nothing.
/// </summary>
public class Box : MonoBehaviour
{
    public int kinds = 1;  //1表示苹果，2表示香蕉
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
