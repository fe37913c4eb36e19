using System.Collections.Generic;

//对话表数据
public class TalkSt {

	// "id","对话大ID"
	public int id {
		get;
		private set;
	}

	// "title","对话名称"
	public string  title {
		get;
		private set;
	}


	/// <summary>
	/// 二级结构小表
	/// 主要是老的表效果丢失处理为新的，
	/// 这个表的主要功能就是查询
	/// "subid",
	/// "backgroud",
	/// "talkdetailid",
	/// "nexttalksubid",
	/// "opt"
	/// 这5个key的story值
	/// </summary>
	public Dictionary<int, TalkChildSt> GetChildDic () {
		return childDic;
	}
	private Dictionary<int, TalkChildSt> childDic;

}

/// <summary>
/// One sub-step of a dialogue, keyed by subId in its parent's dictionary.
/// </summary>
public class TalkChildSt {
			
	// "subid","对话小ID"
	public int subId {
		get;
		private set;
	}

	// "backgroud","对话背景"
	public string backgroud {
		get;
		private set;
	}

	// "talkdetailid","内容集合"
	public List<int> talkDetailIds {
		get;
		private set;
	}

	// "nexttalksubid","处理类型"
	public int nextTalkSubId {
		get;
		private set;
	}

	// "opt","逻辑处理"
	public string opt {
		get;
		private set;
	}

}
