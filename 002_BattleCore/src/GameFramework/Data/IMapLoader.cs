/*
 * Defines configuration row types for the big map and a holder of lookup tables for them. Each row
 * type here exposes its values through properties with private setters, so outside code can read
 * them but not assign them. BigMapCfgDir keeps one dictionary per table, keyed by int id except
 * for global_variables, which is keyed by string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameFramework.Data
{
    //大地图的资源配置基础表
    public class world_hud
    {
        /// <summary>id
        /// </summary>
        public int image_id
        {
            get;
            private set;
        }

        /// <summary>X偏移坐标
        /// </summary>
        public float offset_x
        {
            get;
            private set;
        }

        /// <summary>Y偏移坐标
        /// </summary>
        public float offset_y
        {
            get;
            private set;
        }

        /// <summary>Z偏移坐标
        /// </summary>
        public float offset_z
        {
            get;
            private set;
        }

        /// <summary>缩放倍数
        /// </summary>
        public float scale
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// A named integer setting, stored in BigMapCfgDir under a string key rather than an id.
    /// </summary>
    public class global_variables
    {
        public string config_name
        {
            get;
            private set;
        }
        public int config_value
        {
            get;
            private set;
        }
    }
    public class block_info
    {
        public int id
        {
            get;
            private set;
        }
        public int block_id
        {
            get;
            private set;
        }
    }

    public class model_info
    {
        public int id
        {
            get;
            private set;
        }
        public string path
        {
            get;
            private set;
        }
        public int cover
        {
            get;
            private set;
        }
        public int animal
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// Collects the loaded tables so each row can be found by its key without scanning.
    /// </summary>
    public class BigMapCfgDir
    {
        public Dictionary<int, castle_avatar> castle_avatarsDir;
        public Dictionary<int, march> marchsDir;           
        public Dictionary<int, field_building> field_buildingsDir;
        public Dictionary<int, field_monster> pvesDir;
        public Dictionary<int, castle_info> castle_infosDir;
        public Dictionary<int, block_info> block_idsDir;
        public Dictionary<int, world_hud> world_hudsDir;
        public Dictionary<int, model_info> model_infoDir;
        public Dictionary<string, global_variables> global_variablesDir;

        /// <summary>
        /// Has an empty body, so calling it changes nothing.
        /// </summary>
        public void OnPostprocess()
        {

        }
    }
}
