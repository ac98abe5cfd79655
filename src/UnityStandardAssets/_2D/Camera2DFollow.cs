/*
 * Makes a 2D camera follow a target with smoothing and a horizontal look-ahead, then clamps it
 * inside optional corner bounds. Awake snaps the camera onto the target, and Start records the
 * target position, detaches the camera from its parent and remembers the starting height used by
 * keepYPos. Each Update moves toward the target plus look-ahead with SmoothDamp, fixes z at −10,
 * and then applies the corner clamps and the fixed height in that order.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class Camera2DFollow : MonoBehaviour
    {
        public bool keepYPos;
        
        float YPos;

        public Transform target;
        public Transform leftCorner;
        public Transform rightCorner;
        public Transform downCorner;
        public Transform upCorner;
        public float damping = 1;
        public float lookAheadFactor = 3;
        public float lookAheadReturnSpeed = 0.5f;
        public float lookAheadMoveThreshold = 0.1f;
        
        
        private float m_OffsetZ;
        private Vector3 m_LastTargetPosition;
        private Vector3 m_CurrentVelocity;
        private Vector3 m_LookAheadPos;

        // Use this for initialization
        void Awake()
        {
            if (target != null)
            { 
              transform.position = target.position;
            }
        }


        private void Start()
        {
            if (target != null)
            {
                m_LastTargetPosition = target.position;
                m_OffsetZ = (transform.position - target.position).z;
                transform.parent = null;
            }

            YPos = transform.position.y;

            transform.position = new Vector3(transform.position.x,YPos,-10);
        }


        // Update is called once per frame
        private void Update()
        {
            if (target != null)
            {
                // only update lookahead pos if accelerating or changed direction
                float xMoveDelta = (target.position - m_LastTargetPosition).x;

                // Look-ahead jumps to full strength only when the target moves more than the
                // threshold in x within one frame; e.g. factor 3 and a move of +0.2 against 0.1
                // gives (3, 0, 0), otherwise it decays toward zero at lookAheadReturnSpeed units
                // per second.
                bool updateLookAheadTarget = Mathf.Abs(xMoveDelta) > lookAheadMoveThreshold;

                if (updateLookAheadTarget)
                {
                    m_LookAheadPos = lookAheadFactor * Vector3.right * Mathf.Sign(xMoveDelta);
                }
                else
                {
                    m_LookAheadPos = Vector3.MoveTowards(m_LookAheadPos, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
                }

                Vector3 aheadTargetPos = target.position + m_LookAheadPos + Vector3.forward*m_OffsetZ;

                // damping is the SmoothDamp smoothing time, and m_CurrentVelocity carries the
                // camera speed between frames.
                Vector3 newPos = Vector3.SmoothDamp(transform.position, aheadTargetPos, ref m_CurrentVelocity, damping);

                transform.position = new Vector3(newPos.x,newPos.y,-10);

                // These keep the camera centre 6 units from the top and bottom bounds and 10 from
                // the left and right; e.g. with leftCorner at x 0 a camera at x 4 is moved to x
                // 10.
                float verticalSpace = 6;
                float horizontalSpace = 10;


                if (downCorner != null)
                {
                    if (transform.position.y - verticalSpace < downCorner.position.y)
                    {
                        transform.position = new Vector3(transform.position.x, downCorner.position.y + verticalSpace, transform.position.z);
                    }
                }
                if (leftCorner != null)
                {
                    if (transform.position.x - horizontalSpace < leftCorner.position.x)
                    {
                        transform.position = new Vector3(leftCorner.position.x + horizontalSpace, transform.position.y, transform.position.z);
                    }
                }
                if (rightCorner != null)
                {
                    if (transform.position.x + horizontalSpace > rightCorner.position.x)
                    {
                        transform.position = new Vector3(rightCorner.position.x - horizontalSpace, transform.position.y, transform.position.z);
                    }
                }
                if (upCorner != null)
                {
                    if (transform.position.y + verticalSpace > upCorner.position.y)
                    {
                        transform.position = new Vector3(transform.position.x, upCorner.position.y - verticalSpace, transform.position.z);
                    }
                }

                // Applied last, so the stored height overrides the vertical clamps.
                if (keepYPos)
                {
                    transform.position = new Vector3(transform.position.x, YPos, transform.position.z);
                }

                // Stored after the move so the next frame measures only that frame's target
                // motion.
                m_LastTargetPosition = target.position;
            }
        }
    }
}
