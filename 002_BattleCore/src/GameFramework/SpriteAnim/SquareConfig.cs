/*
 * Lays out a 4 by 4 grid of sub-squares of idle sprite units, then turns the whole formation about
 * the vertical axis through zero_point. Unit counts and troop IDs for each sub-square come from
 * three serialized 16-entry lists, which CreateAllSprite copies into 4 by 4 arrays. Init supplies
 * the manager and creator, and every other method uses them. UpdateSquare rebuilds the formation
 * from the current field values by removing the tracked sprites and creating them again.
 */
using System.Collections.Generic;
using UnityEngine;
using GameFramework.SpriteAnim;

namespace GameFramework.SpriteAnim
{
    [AddComponentMenu("Tools/SquareConfig")]
    [System.Serializable]
    public class SquareConfig : MonoBehaviour
    {

        private SpriteParticleSystemManager manager = null;
        private AnimSpriteCreator creator = null;
        private List<AnimSprite> sprite_list = new List<AnimSprite>();

        public float width = 9.6f;//“顶宽”（方阵上底、下底）
        public float length = 12.3f;//“腰长”（方阵两边）
        public float square_row_gap = 0.3f;//小方阵内阵型间距
        public float square_column_gap = 0.8f;
        public float rotation_angle = 16;//方阵自旋
        public float size = 1.4f;//士兵大小

        public Vector3 zero_point = new Vector3(69.3f, 3.42f, 100.34f);

        //创建数据表
        [SerializeField]
        public List<int> squareList_row_list = new List<int>();
        [SerializeField]
        public List<int> squareList_column_list = new List<int>();
        [SerializeField]
        public List<int> squareList_id_list = new List<int>();



        int[,] squareList_row = new int[4, 4];//小方块兵员矩阵
        int[,] squareList_column = new int[4, 4];
        int[,] squareList_id = new int[4, 4];

        public void Init(SpriteParticleSystemManager spriteManager, AnimSpriteCreator _creator)
        {
            manager = spriteManager;
            creator = _creator;

            CreateAllSprite();
        }

        public void UpdateSquare()
        {
            RemoveAllSprite();
            CreateAllSprite();
        }

        public void CreateAllSprite()
        {
            //转换数据表
            for (int iii = 0; iii < 16; iii++)
            {
                // The copy is row-major: list entry k lands at [k / 4, k % 4], so each list needs
                // at least 16 entries.
                squareList_row[(int)iii / 4, (int)iii % 4] = squareList_row_list[iii];
                squareList_column[(int)iii / 4, (int)iii % 4] = squareList_column_list[iii];
                squareList_id[(int)iii / 4, (int)iii % 4] = squareList_id_list[iii];
            }

            string[] idList = new string[16];//兵种ID存储矩阵
            idList[0] = "saber1"; idList[1] = "lancer1"; idList[2] = "archer1"; idList[3] = "rider1";
            idList[4] = "archer2"; idList[5] = "lancer2"; idList[6] = "rider2"; idList[7] = "saber2";
            idList[8] = "archer3"; idList[9] = "lancer3"; idList[10] = "rider3"; idList[11] = "saber3";
            idList[12] = "archer4"; idList[13] = "lancer4"; idList[14] = "rider4"; idList[15] = "saber4";
            float angle = rotation_angle;//自旋角度

            GameObject obj = new GameObject("square");    //生成节点空物体
            Vector3 square_zero_point = zero_point;//方阵中心点

            Vector3 square_row_dir = new Vector3(0, 0, square_row_gap);
            Vector3 square_column_dir = new Vector3(square_column_gap, 0, 0);//小方阵间空隙
            // Three gaps sit between four sub-squares. Width 9.6 with row gap 0.3 gives (9.6 -
            // 0.9) / 4 = 2.175 per sub-square, and length 12.3 with column gap 0.8 gives (12.3 -
            // 2.4) / 4 = 2.475.
            float square_width = (width - 3 * square_row_gap) / 4;//小方阵的宽
            float square_length = (length - 3 * square_column_gap) / 4;//小方阵的长
            Vector3 square_inner_column_dir = new Vector3(square_length, 0, 0);
            Vector3 square_inner_row_dir = new Vector3(0, 0, square_width);//小方阵内的空隙
            Vector3 unit_row_dir = new Vector3();
            Vector3 unit_column_dir = new Vector3();

            Vector3 temp_dir = new Vector3();

            Vector3 default_dir = new Vector3(-1, 0, -1).normalized;//小方阵初始朝向

            int i = -1;
            int j = -1;

            for (int grid_i = 0; grid_i < 4; grid_i++)
            {
                i += 1;
                j = -1;
                for (int grid_j = 0; grid_j < 4; grid_j++)
                {
                    j += 1;
                    // Grid column i steps along +x by one gap plus one sub-square length, and grid
                    // row j steps along -z by one gap plus one sub-square width. Sub-square [0,0]
                    // therefore starts exactly at zero_point, which is also the pivot of the
                    // rotation.
                    temp_dir = i * square_column_dir - j * square_row_dir + i * square_inner_column_dir - j * square_inner_row_dir;//生成小方阵的位置偏移

                    // Spacing divides the sub-square by the count minus one, so the first and last
                    // units sit on its edges. A count of one gives a zero step and leaves a single
                    // unit at the corner, while a count of zero creates nothing.
                    unit_row_dir = squareList_row[i, j] > 1 ? new Vector3(0, 0, square_width / (squareList_row[i, j] - 1)) : Vector3.zero;//生成小方阵内的空隙向量
                    unit_column_dir = squareList_column[i, j] > 1 ? new Vector3(square_length / (squareList_column[i, j] - 1), 0, 0) : Vector3.zero;

                    for (int ii = 0; ii < squareList_column[i, j]; ii++)    //遍历小方阵，生成spirite
                    {
                        for (int jj = 0; jj < squareList_row[i, j]; jj++)
                        {
                            // The temporary object only serves to compute a position. It is placed
                            // unrotated, RotateAround swings it by rotation_angle degrees about
                            // the up axis through zero_point, and the resulting position is handed
                            // to the sprite.
                            obj.transform.position = square_zero_point + temp_dir + ii * unit_column_dir - jj * unit_row_dir;        //设置单位zero位置
                            obj.transform.RotateAround(square_zero_point, Vector3.up, angle);     //根据矩阵设置单位位置
                            // squareList_id values index idList, so they must lie in the range 0
                            // to 15.
                            AnimSprite sprite = manager.CreateAnimSprite(creator, idList[squareList_id[i, j]]);     //根据此后网元表生成对应ID单位
                            sprite_list.Add(sprite);
                            sprite.spriteSize = size;     //设置单位大小
                            sprite.speed = 0.5f;         //设置站立速度
                            // Every unit faces the same normalized (-1, 0, -1) direction whatever
                            // the formation's rotation angle.
                            manager.SetSpriteAnimation(sprite, obj.transform.position, default_dir, SPRITE_ACTION_ENUM.IDLE);     //根据位置、朝向生成站立动画
                        }
                    }
                }
            }

            Destroy(obj);     //释放零时物体
        }

        public void RemoveAllSprite()
        {
            // Removes exactly the sprites created since the last clear, so UpdateSquare after a
            // field edit replaces the formation instead of adding a second one.
            manager.RemoveSprites(sprite_list);
            sprite_list.Clear();

        }

        void Update()
        {

        }
    }
}
