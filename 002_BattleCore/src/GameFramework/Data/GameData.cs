/*
 * Declares two attribute types that tag a class with a data table name, a primary key field name
 * defaulting to "id" and an optional secondary key field name, plus several plain classes shaped
 * as table rows. The row classes hold only auto-properties with private setters, so outside the
 * class their values can be set only by reflection. Reference-typed properties such as the
 * List<int> ones stay null until assigned.
 */
namespace GameFramework.Data
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Limits the attribute to classes; with AllowMultiple left at its default of false, a class
    /// can carry it at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ResaveLuaConfigAttribute : Attribute
    {
        /// <param name="table">数据表名</param>
        /// <param name="keyName">主键字段名</param>
        /// <param name="doubleKeyName">附属键字段名</param>
        public ResaveLuaConfigAttribute(string table, string keyName = "id", string doubleKeyName = null)
        {
            // Values are stored as given with no checks, so a null or empty table name is kept as
            // is.
            this.table = table;
            this.keyName = keyName;
            this.doubleKeyName = doubleKeyName;
        }
		
        /// <summary>
        /// Read-only to other code; only the constructor assigns these three values.
        /// </summary>
        public string table { get; private set; }

		public string keyName { get; private set; }
		
        public string doubleKeyName { get; private set; }
    }
    
    #region  配置文件使用对象，类名与cs配置类名一致
    
    /// <param name="table">数据表名</param>
    /// <param name="keyName">主键字段名</param>
    /// <param name="doubleKeyName">附属键字段名</param>
    [AttributeUsage(AttributeTargets.Class)]
    public class LuaConfigAttribute : Attribute
    {
        /// <summary>
        /// Same shape and defaults as ResaveLuaConfigAttribute, but the two are separate types, so
        /// code that looks for one will not find the other.
        /// </summary>
        public LuaConfigAttribute(string table, string keyName = "id", string doubleKeyName = null)
        {
            this.table = table;
            this.keyName = keyName;
            this.doubleKeyName = doubleKeyName;
        }

        public string table { get; private set; }

        public string keyName { get; private set; }

        public string doubleKeyName { get; private set; }
    }

    public class castle_avatar
    {
        public int avatar_id { get; private set; }
        public int modle { get; private set; }
    }

    /// <summary>
    /// Plain integer row with fifteen position fields and four rowspace fields, all 0 until
    /// assigned.
    /// </summary>
    public class march
    {
        public int march_id { get; private set; }
        public int position_1 { get; private set; }
        public int position_2 { get; private set; }
        public int position_3 { get; private set; }
        public int position_4 { get; private set; }
        public int position_5 { get; private set; }
        public int position_6 { get; private set; }
        public int position_7 { get; private set; }
        public int position_8 { get; private set; }
        public int position_9 { get; private set; }
        public int position_10 { get; private set; }
        public int position_11 { get; private set; }
        public int position_12 { get; private set; }
        public int position_13 { get; private set; }
        public int position_14 { get; private set; }
        public int position_15 { get; private set; }
        public int rowspace_12 { get; private set; }
        public int rowspace_23 { get; private set; }
        public int rowspace_34 { get; private set; }
        public int rowspace_45 { get; private set; }
    }

    public class field_building
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public int level { get; private set; }
        public int limit_level { get; private set; }
        public int modle { get; private set; }
        /// <summary>
        /// Each of the four resource lists starts as null rather than empty, so reading one before
        /// assignment needs a null check.
        /// </summary>
        public List<int> food { get; private set; }
        public List<int> wood { get; private set; }
        public List<int> stone { get; private set; }
        public List<int> iron { get; private set; }
        public int size_x { get; private set; }
        public int size_y { get; private set; }
        public string desc { get; private set; }
    }

    public class field_monster
    {
        public int ID { get; private set; }
        public string name { get; private set; }
        public int modle { get; private set; }
        public int level { get; private set; }
    }

    public class castle_info
    {
        public int id { get; private set; }
        public int map_modle { get; private set; }
        public int cover_effect { get; private set; }
        public int size { get; private set; }
        public int show_hide { get; private set; }
    }

    #endregion

}
