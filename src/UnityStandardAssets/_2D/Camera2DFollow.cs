/*
 * Makes a camera trail a target with SmoothDamp plus a horizontal look-ahead that leaps toward the
 * direction of motion and eases back when the target slows. The camera moves only while
 * playerOnLimit is false; followPlayer then chooses between full following with y clamped to
 * minPosY..maxPosY and following in x with y frozen at the height where following stopped.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public Transform target;
        public float damping = 0.5f;
        public float lookAheadFactor = 3f;
        public float lookAheadReturnSpeed = 0.2f;
        public float lookAheadMoveThreshold = 0.05f;
        public Vector3 offset = new Vector3(1.3f, 2.2f, 0);
        public bool followPlayer = true;

        public bool playerOnLimit = true;

        public float minPosY;
        public float maxPosY;

        private float m_OffsetZ;
        private Vector3 m_LastTargetPosition;
        private Vector3 m_CurrentVelocity;
        private Vector3 m_LookAheadPos;

        public bool onceStopFollow;
        private float stopFollowCurrY;

        // Use this for initialization
        private void Start()
        {
            m_LastTargetPosition = target.position;
            // Only the z part of the starting gap plus offset is kept, and it is re-added to the
            // aim point each frame.
            m_OffsetZ = (transform.position - target.position + offset).z;
            // Unparenting lets the camera move independently of the target's hierarchy.
            transform.parent = null;
        }
        // Update is called once per frame
        private void Update()
        { 
            // only update lookahead pos if accelerating or changed direction
            float xMoveDelta = (target.position - m_LastTargetPosition).x;

            bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

            if (updateLookAheadTarget)
            {
                // A move over the threshold sets the look-ahead straight to lookAheadFactor units
                // in the move's x direction; e.g. factor 3 moving right gives (3,0,0), which then
                // returns at 0.2 units per second, taking 15 s.
                m_LookAheadPos = lookAheadFactor*Vector3.right*Mathf.Sign(xMoveDelta);
            }
            else
            {
                m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime*lookAheadReturnSpeed);
            }

            if (!playerOnLimit)
            {
                if (followPlayer)
                {
                    Vector3 aheadTargetPos = target.position + offset + m_LookAheadPos + Vector3.forward*m_OffsetZ;
                    Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

                    transform.position = new Vector3(newPos.x,Mathf.Clamp(newPos.y,minPosY,maxPosY),-10);
                }
                else
                {
                    if (!onceStopFollow)
                    {
                        onceStopFollow = true;
                        // The freeze height is latched once; clearing the public onceStopFollow
                        // lets it be taken again.
                        stopFollowCurrY = transform.position.y;
                    }

                    Vector3 aheadTargetPos = target.position + offset + m_LookAheadPos + Vector3.forward * m_OffsetZ;
                    aheadTargetPos.y = stopFollowCurrY;
                    Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);
                    transform.position = newPos;
                }
                   
            }

            // Stored every frame, even while the camera is held, so xMoveDelta is always a
            // one-frame change.
            m_LastTargetPosition = target.position;

        }
    }
}
