/// <summary>
/// Read-only record pairing a string key with an integer field.
/// </summary>
public class ActionOrderWeightSt {

	public ActionOrderWeightSt() { }

	// "id","生成id"
	public string actionKey {
		get;
		private set;
	}

	// "picName","生成名字"
	public int picName {
		get;
		private set;
	}

}
