/// <summary>
/// Monster table row holding id, name, unit and level, each read-only outside the class.
/// </summary>
public class MonsterSt {

	// "id","怪物ID"
	public int id {
		get;
		private set;
	}

	// "name","怪物名称"
	public string  name {
		get;
		private set;
	}

	// "unit","单位"
	public int unit {
		get;
		private set;
	}

	// "level","等级(1普通2稀有3精英4首领)"
	public int level {
		get;
		private set;
	}

}
