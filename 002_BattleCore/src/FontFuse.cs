/*
 * Runs the same staggered reveal of Num's characters on the FuseFont list, but before each
 * revealed cell's t0 transition plays, it gets a random start point.
 */
using FairyGUI;
using UnityEngine;

public class FontFuse : MonoBehaviour {

    public long Num;

    public float JianGe;

    public Vector2 randomX;

    public Vector2 randomY;

    GComponent FontRoot;

    GList list;

    private int labIndex = 0;
	// Use this for initialization
	void Start () {
		FontRoot = GetComponent<UIPanel>().ui;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Q))
		{
            Set();
        }
	}

    private void Set()
    {
        labIndex = 0;

        list = FontRoot.GetChild("FuseFont").asList;

        list.visible = true;

        list.numItems = (Num.ToString()).Length;

        char[] str = Num.ToString().ToCharArray();//转换为字符数组
        for (int i = 0; i < list.numItems; i++)
        {
            GComponent cell = list.GetChildAt(i).asCom;
            GTextField textF = cell.GetChild("TxtNum").asTextField;
            textF.visible = false;

            textF.text = str[i].ToString();
            // Calls fall due in increasing order, so labIndex walks cells 0, 1, 2…; e.g. Num 42
            // with JianGe 0.2 reveals '4' at once and '2' 0.2 seconds later.
            Invoke("TweenAni", i * JianGe);
        }
    }
    /// <summary>
    /// 飘字动画
    /// </summary>
    private void TweenAni()
    {
        GComponent cell = list.GetChildAt(labIndex).asCom;

        GTextField textF = cell.GetChild("TxtNum").asTextField;

        textF.visible = true;

        Transition t = cell.GetTransition("t0");
        // Feeds a random x between randomX.x and randomX.y and a random y between randomY.x and
        // randomY.y into FuseItemXYStar, so each digit starts from a different spot; each vector
        // holds a min and a max, not a point.
        t.SetValue("FuseItemXYStar",Random.Range(randomX.x,randomX.y), Random.Range(randomY.x, randomY.y));
        t.Play();

        labIndex++;

    }
}
