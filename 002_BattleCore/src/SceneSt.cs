/*
 * Scene table row that also turns its per-round camera list into positions: GetCameraPos picks one
 * round's camera point, and GetMapOrigin shifts the base map origin by how far that camera moved
 * from round zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//场景表数据
[Serializable]
public class SceneSt {

	// "id","id"
	public int id {
		get;
		private set;
	}

	// "scenetype","场景类型(0测试场景1英雄登陆2地牢3城镇)"
	public int sceneType {
		get;
		private set;
	}

	// "scenename","场景名称"
	public string  sceneName {
		get;
		private set;
	}

	// "scene","资源名称"
	public string  scene {
		get;
		private set;
	}

	// "music","默认背景音乐"
	public int music {
		get;
		private set;
	}

	// "herosceneCameraPos","英雄战斗相机初始点"
	public List<Vector3_Float> heroSceneCameraPos {
		get;
		private set;
	}

	// "heromapOrigin","英雄战斗原点"
	public Vector3_Float heroMapOrigin {
		get;
		private set;
	}

	// "wallTrapRoleId","墙怪技能"
	public Vector3_Int WallTrapRoleId {
		get;
		private set;
	}


	/**
	 * 获取对应的场景相机位置,如果没有直接返回vector3.zero
	 */
		public Vector3 GetCameraPos(int round){
			// Only the upper bound is checked, and a round past the end of the list returns
			// Vector3.zero.
			if(round >= heroSceneCameraPos.Count){
				return Vector3.zero;
			}
			else{
				return (Vector3)heroSceneCameraPos[round];
			}
		}


	/**
	 * 获取对应的场景原点，通过相机位置偏移原地图原点获取
	 */
		public Vector3 GetMapOrigin(int round){
			if(round >= heroSceneCameraPos.Count){
				return Vector3.zero;
			}
			else{
				// Example: cameras at (0,0,0) and (10,0,0) with origin (2,1,0) give (12,1,0) for
				// round 1.
				Vector3 cameraOffset = (Vector3)heroSceneCameraPos[round] - (Vector3)heroSceneCameraPos[0];
				return cameraOffset + (Vector3)heroMapOrigin;
			}
		}

}
