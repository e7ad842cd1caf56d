using UnityEngine;

/// <summary>
/// Holds no state; Start and Update do nothing.
/// </summary>
public class csStoryCharImg : MonoBehaviour 
{
	public csStoryCharImg()
	{

	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
