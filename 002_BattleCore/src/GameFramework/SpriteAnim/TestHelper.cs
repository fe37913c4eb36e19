/*
 * Supplies the sprite system with its direction, material and billboard settings.
 * GetDirectionIndex reduces a world move vector to one of eight facing indices. GetMaterial hands
 * out a fresh Sprites/Default material on each call, and GetBillBoardRotation returns a constant
 * rotation vector.
 */
using UnityEngine;

namespace GameFramework.SpriteAnim
{
    internal class TestHelper : Interface_AnimSpriteSupportTemplate
    {
        //这里定义的矢量都是指向你希望的方向
        private readonly Vector3 LEFT_DOWN = (Vector3.left + Vector3.down).normalized;
        private readonly Vector3 RIGHT_DOWN = (Vector3.right + Vector3.down).normalized;
        private readonly Vector3 LEFT_UP = (Vector3.left + Vector3.up).normalized;
        private readonly Vector3 RIGHT_UP = (Vector3.right + Vector3.up).normalized;
        private readonly Vector3 UP = Vector3.up;
        private readonly Vector3 RIGHT = Vector3.right;
        private readonly Vector3 LEFT = Vector3.left;
        private readonly Vector3 DOWN = Vector3.down;

        public TestHelper()
        {
        }


        //设置十字弱化的角度
        private static float DEGREE_THRESHOLD = 25f;
        //弱化角度的cos值
        private static float COS_THRESHOLD = Mathf.Cos(DEGREE_THRESHOLD * Mathf.Deg2Rad);

        /// <summary>
        /// The x and z components become a 2D (x, y) vector, and its signs pick one of four
        /// quadrants. Within a quadrant the diagonal wins when the absolute dot product with that
        /// diagonal unit vector exceeds cos 25°, about 0.906; otherwise the larger axis component
        /// picks the straight direction. Example: (1, 0, 0.2) falls in the right-up quadrant, and
        /// its dot with RIGHT_UP is 1.2 / √2 ≈ 0.849, below the threshold, so |x| &gt; |y| gives
        /// RIGHT.
        /// </summary>
        public DIRCTION_INDEX_ENUM GetDirectionIndex(Vector3 moveVector)
        {
            Vector3 moveVectorRelative_2D = new Vector3(moveVector.x, moveVector.z, 0);
            // A zero vector matches none of the four quadrant tests, so it falls through with this
            // RIGHT_DOWN default.
            DIRCTION_INDEX_ENUM dircationOffset = DIRCTION_INDEX_ENUM.RIGHT_DOWN;
            // The sign tests split the axes between quadrants: negative x with zero y takes this
            // left-down branch, and zero x with negative y takes the right-down branch.
            if (moveVectorRelative_2D.x < 0 && moveVectorRelative_2D.y <= 0)
            {
                // The dot product is taken on the vector as passed, so its value grows with the
                // vector's length; only for unit-length input does the test mean within 25° of the
                // diagonal.
                if (Mathf.Abs(Vector3.Dot(moveVectorRelative_2D, LEFT_DOWN)) > COS_THRESHOLD)
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.LEFT_DOWN;
                }
                else if (Mathf.Abs(moveVectorRelative_2D.x) > Mathf.Abs(moveVectorRelative_2D.y))
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.LEFT;
                }
                else
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.DOWN;
                }
            }
            else if (moveVectorRelative_2D.x >= 0 && moveVectorRelative_2D.y < 0)
            {
                if (Mathf.Abs(Vector3.Dot(moveVectorRelative_2D, RIGHT_DOWN)) > COS_THRESHOLD)
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.RIGHT_DOWN;
                }
                else if (Mathf.Abs(moveVectorRelative_2D.x) > Mathf.Abs(moveVectorRelative_2D.y))
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.RIGHT;
                }
                else
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.DOWN;
                }
            }
            else if (moveVectorRelative_2D.x <= 0 && moveVectorRelative_2D.y > 0)
            {
                if (Mathf.Abs(Vector3.Dot(moveVectorRelative_2D, LEFT_UP)) > COS_THRESHOLD)
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.LEFT_UP;
                }
                else if (Mathf.Abs(moveVectorRelative_2D.x) > Mathf.Abs(moveVectorRelative_2D.y))
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.LEFT;
                }
                else
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.UP;
                }
            }
            else if (moveVectorRelative_2D.x > 0 && moveVectorRelative_2D.y >= 0)
            {
                if (Mathf.Abs(Vector3.Dot(moveVectorRelative_2D, RIGHT_UP)) > COS_THRESHOLD)
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.RIGHT_UP;
                }
                else if (Mathf.Abs(moveVectorRelative_2D.x) > Mathf.Abs(moveVectorRelative_2D.y))
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.RIGHT;
                }
                else
                {
                    dircationOffset = DIRCTION_INDEX_ENUM.UP;
                }
            }
            return dircationOffset;
        }

        //获取材质，这里建议传回新实例化的，也可以直接传回缓存资源的实例，如果会引起bug，记得改
        //(但是要保证是同种shader)
        public Material GetMaterial()
        {
            // Each call builds a new Material on the Sprites/Default shader, so callers get
            // separate instances.
            Shader shader = Shader.Find("Sprites/Default");
            Material material = new Material(shader);
            return material;
        }

        //获取billboard物体的旋转角,因为3d渲染的公告板是一个平面，
        //所以之前实现的时候走了弯路，这里角度大概是沿左上到右下方向
        public Vector3 GetBillBoardRotation()
        {
            return new Vector3(100, 1, 100);
        }
    }
}
