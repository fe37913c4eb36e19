/*
 * Wonder location row: the wonder it belongs to, integer map coordinates, war time windows, buff
 * entries and two image names.
 */
using System.Collections.Generic;

//奇迹地点表数据
public class WonderLocationSt {

	// "id","ID"
	public int id {
		get;
		private set;
	}

	// "name","名称"
	public string  name {
		get;
		private set;
	}

	// "wonders_type","所属奇迹"
	public int wondersType {
		get;
		private set;
	}

	// "coordinate_x","地点坐标x"
	public int coordinateX {
		get;
		private set;
	}

	// "coordinate_y","地点坐标y"
	public int coordinateY {
		get;
		private set;
	}

	// "war_time","开战时间段"
	public List<Vector2_Int> warTime {
		get;
		private set;
	}

	// "buff","buff效果"
	public List<Vector2_Int> buff {
		get;
		private set;
	}

	// "picture","图片"
	public string  picture {
		get;
		private set;
	}

	// "picture_map","地图上的图片"
	public string  pictureMap {
		get;
		private set;
	}

}
