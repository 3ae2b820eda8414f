using UnityEngine;

public class MoveConstructionPlane : MonoBehaviour 
{
	private float ZAmount = -0.35f;

	private void Start( ) 
	{
       	// Moves along the local Y axis once at start, despite the field's name; Translate defaults
       	// to self space.
       	transform.Translate(new Vector3(0, ZAmount, 0));
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
