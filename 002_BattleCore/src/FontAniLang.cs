/*
 * Pressing Q writes Num one character per cell of the LangFont list, hides every cell's text, and
 * schedules LangAni once per cell at i × JianGe seconds. Each LangAni call reveals the next cell
 * through the shared labIndex and plays its t0 transition.
 */
using FairyGUI;
using UnityEngine;

public class FontAniLang : MonoBehaviour
{
    public long Num;

    public float JianGe;

    GComponent FontRoot;
    
    GList list;

    private int labIndex = 0;
    // Use this for initialization
    void Start()
    {
        FontRoot = GetComponent<UIPanel>().ui;
    }

    // Update is called once per frame
    void Update()
    {
	    if(Input.GetKeyDown(KeyCode.Q))
	    {
            SetLang();
        }
    }

    private void SetLang()
    {
	    labIndex = 0;
        
	    list = FontRoot.GetChild("LangFont").asList;

	    list.visible = true;

	    // One cell per character, so a negative Num also gets a cell for its minus sign; e.g. 305
	    // gives three cells.
	    list.numItems = (Num.ToString()).Length;

	    char[] str = Num.ToString().ToCharArray();//转换为字符数组
        for (int i = 0; i < list.numItems; i++)
	    {
            GComponent cell = list.GetChildAt(i).asCom;
		    GTextField textF = cell.GetChild("TxtNum").asTextField;
		    textF.visible = false;

		    textF.text = str[i].ToString();
		    // With JianGe 0.1, cells 0, 1 and 2 appear at 0, 0.1 and 0.2 seconds; LangAni takes no
		    // index, so labIndex, reset above, decides which cell each call shows.
		    Invoke("LangAni", i * JianGe);
        }
    }
    /// <summary>
    /// 飘字动画
    /// </summary>
    private void LangAni()
    {
        GComponent cell = list.GetChildAt(labIndex).asCom;

        GTextField textF = cell.GetChild("TxtNum").asTextField;

	    textF.visible = true;
	    
        Transition t = cell.GetTransition("t0");

        t.Play();

        labIndex++;

    }
}
