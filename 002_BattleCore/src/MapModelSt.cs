/*
 * Stores one map-model row that links a map type and sub-number to a model name and prefab path.
 */
using UnityEngine;

//地图模型表数据
public class MapModelSt {

	// "id","id"
	public int id {
		get;
		private set;
	}

	// "maptype","地图类型"
	public int mapType {
		get;
		private set;
	}

	// "subid","编号"
	public int subId {
		get;
		private set;
	}

	// "model","模型"
	public string  model {
		get;
		private set;
	}

	// "prefabpath","预设体路径"
	public string  prefabPath {
		get;
		private set;
	}

}
