/*
 * Holds one row of attached-effect table data in properties that only this class can set.
 * PrefabName derives a name from the asset path, and CameraFx turns the integer camera-effect flag
 * into a bool.
 */
#pragma warning disable 1591

using System.Collections.Generic;

//
//附加效果表格数据类
//

public class HeroEffSt {

    public int id { get;private set; }
    public string path { get; private set; }
    public List<Vector3_Int> sound { get; private set; }
    public int deadChild { get; private set; }
    public Vector3_Float pos { get; private set; }
    public Vector3_Float angle { get; private set; }
    public float delay { get; private set; }
    public float duration { get; private set; }
	public int binding { get; private set; }
	public int upDown { get; private set; }
    public string des { get; private set; }
	public string bingBone { get; private set; }
	public string bingActionRoleNode { get; private set; }

	public int bCameraFx { get; private set; }  //是否相机特效 1为是0为否

	public string PrefabName()
	{ 
		// Returns the part of path after the last '/', for example "a/b/fx" gives index 3, start 4
		// and length 6-3-1=2, so "fx". A path with no '/' gives index -1 and returns the whole
		// string. A null path throws.
		return path.Substring(path.LastIndexOf('/') + 1, path.Length - path.LastIndexOf('/') - 1);
	}

	public bool CameraFx
	{
		get
		{
			// Only a flag of exactly 1 counts as true. Any other value, including unexpected ones,
			// reads as false.
			return this.bCameraFx == 1;
		}
	}
}
