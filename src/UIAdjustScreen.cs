using UnityEngine;

//ATTACH THIS SCRIPT TO UI OBJECTS TO LOCK THEM IN 2K OR MODERN SCREENS
public class UIAdjustScreen : MonoBehaviour
{
    public Camera uiCamera;    

    //MAKE ADJUST VALUES OBVIOUS
    public float offset;
    public float side;    

    /// <summary>
    /// Runs once in Awake, so later resolution changes are not applied. With the right edge at
    /// world x 8, side 1 and offset -1, the object sits at x 7.
    /// </summary>
    private void Awake()
    {
        //VECTOR CONVERSION BASED ON RESOLUTION TO CALCULATE SCREEN WIDTH        
        Vector3 screenPos = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0.0f));

        //SET UI POSITIONS AUTOMATICALLY
        transform.position = new Vector3(screenPos.x * side + offset, transform.position.y, transform.position.z);        
    }
}
