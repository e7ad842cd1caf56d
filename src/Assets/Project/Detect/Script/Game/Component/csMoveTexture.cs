/*
 * Scrolls the attached UITexture sideways by adding speed to its UV x offset each frame, so the
 * scroll rate follows the frame rate.
 */
using UnityEngine;

public class csMoveTexture : MonoBehaviour
{
	private UITexture texture;
	
	[SerializeField] private float speed;
	
	void Start()
	{
		texture = gameObject.GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update()
	{
		texture.uvRect = new Rect( texture.uvRect.x + speed, texture.uvRect.y, texture.uvRect.width, texture.uvRect.height);
	}
}
