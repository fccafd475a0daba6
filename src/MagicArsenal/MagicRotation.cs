/*
 * Spins the object every frame by rotateVector degrees per second, about its own axes or the world
 * axes depending on rotateSpace.
 */
using UnityEngine;

namespace MagicArsenal
{
    public class MagicRotation : MonoBehaviour
    {
        public enum spaceEnum { Local, World }
        public spaceEnum rotateSpace;
        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;
		
        void Start()
        {
		
        }
		
        void Update()
        {
		
            if(rotateSpace == MagicRotation.spaceEnum.Local)
            {
                // Scaling by deltaTime keeps speed frame-rate independent; e.g. (0,0,90) gives a
                // quarter turn each second.
                transform.Rotate(rotateVector * Time.deltaTime);
            }
            if(rotateSpace == MagicRotation.spaceEnum.World)
            {
                transform.Rotate(rotateVector * Time.deltaTime,Space.World);
            }
        }
		
    }
}
