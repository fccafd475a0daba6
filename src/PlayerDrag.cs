/*
 * Stores whether the player is dragging and mirrors it into the animator's drag bool.
 */
using UnityEngine;

public class PlayerDrag : MonoBehaviour
{
	public bool isDragging;
	public Animator playerAnim;

	public void DragState(bool drag)
	{
		isDragging = drag;
		//Using Drag
		if (isDragging)
		{
			playerAnim.SetBool("drag", true);
		}
		//NOT usin Drag
		else
		{
			playerAnim.SetBool("drag", false);
		}
	}
}
