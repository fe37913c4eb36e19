/*
 * Wonder table row with three tiers of resource output, level ratios for the big and middle tiers,
 * a first-capture protection time and occupation windows.
 */
using System.Collections.Generic;

//奇迹表数据
public class WonderSt {

		// "id","ID"
	public int id {
		get;
		private set;
	}

	// "type","奇迹类型"
	public string  type {
		get;
		private set;
	}

	// "incidence_big","大资源产出-金钱"
	public Vector2_Int incidenceBig {
		get;
		private set;
	}

	// "incidence_big_lv","大资源产出-金钱-等级比例"
	public int incidenceBigLv {
		get;
		private set;
	}

	// "incidence_mid","中产出奖励-药水"
	public Vector2_Int incidenceMid {
		get;
		private set;
	}

	// "incidence_mid_lv","中产出奖励-药水-等级比例"
	public int incidenceMidLv {
		get;
		private set;
	}

	// "incidence_small","小产出奖励-徽章"
	public Vector2_Int incidenceSmall {
		get;
		private set;
	}

	// "protect_time","首次占领保护时间"
	public int protectTime {
		get;
		private set;
	}

	// "occupy_time","占领时间段"
	public List<Vector2_Int> occupyTime {
		get;
		private set;
	}

}
