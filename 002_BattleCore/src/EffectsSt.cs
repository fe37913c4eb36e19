/*
 * Holds one effect table row: asset path, play count, X and Y offsets, sorting layer name and
 * sound entries, all public to read but set only inside the class.
 */
using System.Collections.Generic;

using UnityEngine;

//特效表数据
public class EffectsSt {

	// "id","物体Id"
	public int id {
		get;
		private set;
	}

	// "name","物体名称"
	public string  name {
		get;
		private set;
	}

	// "path","路径"
	public string  path {
		get;
		private set;
	}

	// "times","播放次数"
	public float times {
		get;
		private set;
	}

	// "xOffset","X轴偏移"
	public float xOffset {
		get;
		private set;
	}

	// "yOffset","Y轴偏移"
	public float yOffset {
		get;
		private set;
	}

	// "sortLayerName","相机转ui层级名"
	public string  sortLayerName {
		get;
		private set;
	}

		// "sound","音效"
	public List<Vector3_Int> sound {
		get;
		private set;
	}

}
